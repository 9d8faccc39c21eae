/*
 * Keeps one lazily created SystemEnv that owns a string-keyed dictionary of IManager objects. Init
 * builds and initializes a TableManager and stores it under the name it reports; on failure it
 * logs an error and returns false. After that, managers are looked up, added and removed by name.
 * The generic overloads use the simple name of the type argument, and the others use
 * GetManagerName. Registering refuses a name that is already present instead of replacing the
 * entry.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MobileClient
{
    public class SystemEnv
    {

        #region 单例定义
        private static SystemEnv ms_Instance = null;
        private static object m_objLock = new object();
        /// <summary>
        /// The null check runs before and again inside the lock, so the lock is taken only while no
        /// instance exists yet.
        /// </summary>
        public static SystemEnv GetInstance()
        {
            if (ms_Instance == null)
            {
                lock (m_objLock)
                {
                    if (ms_Instance == null)
                    {
                        ms_Instance = new SystemEnv();
                    }
                }

            }
            return ms_Instance;
        }

        private SystemEnv()
        {
            m_mapMgrs = new Dictionary<string, IManager>();
        }
        #endregion

        public bool Init()
        {
           
            TableManager tableMgr = new TableManager();
            if (tableMgr != null && tableMgr.Init())
            {
               
                // This uses the indexer, so an entry already under the same name is overwritten,
                // unlike RegisterMgr, which refuses it.
                m_mapMgrs[tableMgr.GetManagerName()] = tableMgr;
            }
            else
            {
                Debug.LogError("创建或者初始化tablemanager失败");
                return false;
            }
            return true;
        }

        #region Manager管理
        /// <summary>
        /// Returns null when no entry is named typeof(T).Name, or when the stored object is not a
        /// T, because of the as cast.
        /// </summary>
        public T GetManager<T>() where T : class, IManager
        {
            if (m_mapMgrs.ContainsKey(typeof(T).Name))
                return m_mapMgrs[typeof(T).Name] as T;
            return null;
        }

        /// <summary>
        /// The key is the Name of the static type T, not of the object's runtime type; for example,
        /// RegisterMgr&lt;IManager&gt;(x) stores x under "IManager".
        /// </summary>
        public bool RegisterMgr<T>(T refMgr) where T : class, IManager
        {
            //必须实现了IManager接口
            if (refMgr == null)
                return false;
            if (!m_mapMgrs.ContainsKey(typeof(T).Name))
            {
                m_mapMgrs[typeof(T).Name] = refMgr;
                return true;
            }
            return false;
        }

        public bool RegisterMgr(IManager refMgr)
        {
            if (refMgr != null && !m_mapMgrs.ContainsKey(refMgr.GetManagerName()))
            {
                m_mapMgrs[refMgr.GetManagerName()] = refMgr;
                return true;
            }
            return false;
        }

        public bool UnRegisterMgr<T>() where T : class, IManager
        {
            return UnRegisterMgr(typeof(T).Name);
        }

        public bool UnRegisterMgr(IManager refMgr)
        {
            // A null argument returns false without looking in the dictionary.
            return refMgr != null && UnRegisterMgr(refMgr.GetManagerName());
        }

        public bool UnRegisterMgr(string strMgrname)
        {
            if (m_mapMgrs.ContainsKey(strMgrname))
            {
                m_mapMgrs.Remove(strMgrname);
                return true;
            }
            return false;
        }
        #endregion

        private Dictionary<string, IManager> m_mapMgrs;



    }


}
