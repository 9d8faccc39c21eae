/*
 * Holds two- or three-part composite keys whose parts must implement IComparable, each readable
 * and writable through the Key1, Key2 and Key3 properties. Neither class overrides Equals or
 * GetHashCode. Two keys with equal parts therefore match in a Dictionary or HashSet only when
 * ComplexKeyComparer2 or ComplexKeyComparer3 is supplied; those compare part by part and XOR the
 * parts' hashes.
 */
using System;

namespace MobileClient
{
    /// <summary>
    /// 组合键值对
    /// </summary>
    /// <typeparam name="T1"></typeparam>
    /// <typeparam name="T2"></typeparam>
    public class ComplexKey2<T1, T2>
        where T1 : IComparable
        where T2 : IComparable
    {
        //新增一个键值，则需要在一下五个位置添加相应的键值字段：
        //1、类泛型中增加一个T…键值类型；
        //2、类中增加属性；
        //3、类构造函数中增加一个键值参数；
        //4、比较器类泛型中改变相应的组合键值对类名（比如ComplexKey3）
        //5、比较器类中定义比较方法增加相应比较逻辑；

        private T1 m_key1;
        private T2 m_key2;

        /// <summary>
        /// The setters leave keys mutable, so changing a part of a key already stored in a hashed
        /// collection changes its hash through the comparer, and lookups for that entry then miss.
        /// </summary>
        public ComplexKey2(T1 param1, T2 param2)
        {
            m_key1 = param1;
            m_key2 = param2;
        }

        public T1 Key1
        {
            get
            {
                return m_key1;
            }
            set
            {
                m_key1 = value;
            }
        }

        public T2 Key2
        {
            get
            {
                return m_key2;
            }
            set
            {
                m_key2 = value;
            }
        }
    }

    /// <summary>
    /// 组合键值对
    /// </summary>
    /// <typeparam name="T1"></typeparam>
    /// <typeparam name="T2"></typeparam>
    /// <typeparam name="T3"></typeparam>
    public class ComplexKey3<T1, T2, T3>
       where T1 : IComparable
       where T2 : IComparable
       where T3 : IComparable
    {
        //新增一个键值，则需要在一下五个位置添加相应的键值字段：
        //1、类泛型中增加一个T…键值类型；
        //2、类中增加属性；
        //3、类构造函数中增加一个键值参数；
        //4、比较器类泛型中改变相应的组合键值对类名（比如ComplexKey3）
        //5、比较器类中定义比较方法增加相应比较逻辑；

        private T1 m_key1;
        private T2 m_key2;
        private T3 m_key3;

        /// <summary>
        /// Parts are stored as given; a null reference part makes the comparers throw, since they
        /// call Equals and GetHashCode on each part.
        /// </summary>
        public ComplexKey3(T1 param1, T2 param2, T3 param3)
        {
            m_key1 = param1;
            m_key2 = param2;
            m_key3 = param3;
        }

        public T1 Key1
        {
            get
            {
                return m_key1;
            }
            set
            {
                m_key1 = value;
            }
        }

        public T2 Key2
        {
            get
            {
                return m_key2;
            }
            set
            {
                m_key2 = value;
            }
        }

        public T3 Key3
        {
            get
            {
                return m_key3;
            }
            set
            {
                m_key3 = value;
            }
        }
    }
}
