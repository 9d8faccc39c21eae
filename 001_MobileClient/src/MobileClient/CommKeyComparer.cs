using System;
using System.Collections.Generic;

namespace MobileClient
{
    /// <summary>
    /// 是否相同比较器
    /// </summary>
    /// <typeparam name="TKey1"></typeparam>
    /// <typeparam name="TKey2"></typeparam>
    public class ComplexKeyComparer2<TKey1, TKey2> : IEqualityComparer<ComplexKey2<TKey1, TKey2>>
        where TKey1 : IComparable
        where TKey2 : IComparable
    {
        #region IEqualityComparer Members

        /// <summary>
        /// 根据所有键值判断两个组合键值对是否相等
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public bool Equals(ComplexKey2<TKey1, TKey2> x, ComplexKey2<TKey1, TKey2> y)
        {
            //新增一个键值，则需要在一下五个位置添加相应的键值字段：
            //1、类泛型中增加一个T…键值类型；
            //2、类中增加属性；
            //3、类构造函数中增加一个键值参数；
            //4、比较器类泛型中改变相应的组合键值对类名（比如ComplexKey3）
            //5、比较器类中定义比较方法增加相应比较逻辑；

            return
                (x.Key1.Equals(y.Key1) && x.Key2.Equals(y.Key2));
        }
        /// <summary>
        /// 获取组合键值对的哈希值
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public int GetHashCode(ComplexKey2<TKey1, TKey2> obj)
        {
            //新增一个键值，则需要在一下五个位置添加相应的键值字段：
            //1、类泛型中增加一个T…键值类型；
            //2、类中增加属性；
            //3、类构造函数中增加一个键值参数；
            //4、比较器类泛型中改变相应的组合键值对类名（比如ComplexKey3）
            //5、比较器类中定义比较方法增加相应比较逻辑；

            return obj.Key1.GetHashCode() ^ obj.Key2.GetHashCode();
        }
        #endregion
    }

    /// <summary>
    /// 是否相同比较器
    /// </summary>
    /// <typeparam name="TKey1"></typeparam>
    /// <typeparam name="TKey2"></typeparam>
    /// <typeparam name="TKey3"></typeparam>
    public class ComplexKeyComparer3<TKey1, TKey2, TKey3> :
        IEqualityComparer<ComplexKey3<TKey1, TKey2, TKey3>>
        where TKey1 : IComparable
        where TKey2 : IComparable
        where TKey3 : IComparable
    {
        #region IEqualityComparer Members

        /// <summary>
        /// 根据所有键值判断两个组合键值对是否相等
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public bool Equals(ComplexKey3<TKey1, TKey2, TKey3> x, ComplexKey3<TKey1, TKey2, TKey3> y)
        {
            //新增一个键值，则需要在一下五个位置添加相应的键值字段：
            //1、类泛型中增加一个T…键值类型；
            //2、类中增加属性；
            //3、类构造函数中增加一个键值参数；
            //4、比较器类泛型中改变相应的组合键值对类名（比如ComplexKey3）
            //5、比较器类中定义比较方法增加相应比较逻辑；

            return
                (x.Key1.Equals(y.Key1) && x.Key2.Equals(y.Key2) && x.Key3.Equals(y.Key3));
        }
        /// <summary>
        /// 获取组合键值对的哈希值
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public int GetHashCode(ComplexKey3<TKey1, TKey2, TKey3> obj)
        {
            //新增一个键值，则需要在一下五个位置添加相应的键值字段：
            //1、类泛型中增加一个T…键值类型；
            //2、类中增加属性；
            //3、类构造函数中增加一个键值参数；
            //4、比较器类泛型中改变相应的组合键值对类名（比如ComplexKey3）
            //5、比较器类中定义比较方法增加相应比较逻辑；

            return obj.Key1.GetHashCode() ^ obj.Key2.GetHashCode() ^ obj.Key3.GetHashCode();
        }
        #endregion
    }
}
