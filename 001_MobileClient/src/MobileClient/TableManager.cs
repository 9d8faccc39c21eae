using System;
using System.Collections.Generic;
using GameData;
using UnityEngine;

namespace MobileClient
{
    /// <summary>
    /// Loads every data table from the text assets shipped under Resources/Tables and hands them
    /// out by table type.
    /// </summary>
    public class TableManager : IManager
    {
        private Dictionary<Type, IBaseTable> m_mapTables = new Dictionary<Type, IBaseTable>();

        public string GetManagerName()
        {
            // SystemEnv.GetManager<T> looks managers up by type name.
            return typeof(TableManager).Name;
        }

        /// <summary>
        /// Loads all tables; returns false when any of them is missing or unreadable.
        /// </summary>
        public bool Init()
        {
            m_mapTables.Clear();
            IBaseTable[] tables = new IBaseTable[] {
                new WeaponTable(), new WeaponExpTable(), new WeaponLotteryBox_GouYuTable(),
                new WeaponLotteryBox_RenBiTable(), new WeaponLotteryCostTable(), new WeaponPropertyAdditionTable(),
                new WeaponTenthProbabilityTable(), new BanStringTable(), new ItemTable(), new SkillTable(),
                new StrengthenMaterialTable(), new FiveStarWeaponAbilityTable(), new DragonUsedTable(),
                new DragonAdditionTable(), new FishConversionTable(), new FishPackageTable(), new PvpCostTable(),
                new NumPeopleRandomTable()
            };
            bool bResult = true;
            foreach (IBaseTable table in tables)
            {
                bResult = LoadTable(table) && bResult;
            }
            return bResult;
        }

        private bool LoadTable(IBaseTable table)
        {
            string strPath = "Tables/" + table.GetType().Name;
            try
            {
                if (table.Load(GameDataManager.ReadGameDataByTextAssetByPath(strPath)))
                {
                    m_mapTables[table.GetType()] = table;
                    return true;
                }
            }
            catch (Exception e)
            {
                Debug.LogError("load table " + strPath + " failed: " + e.Message);
                return false;
            }
            Debug.LogError("load table " + strPath + " failed");
            return false;
        }

        /// <summary>
        /// Returns null for a table that was not loaded.
        /// </summary>
        public T GetTable<T>() where T : class, IBaseTable
        {
            IBaseTable table;
            if (m_mapTables.TryGetValue(typeof(T), out table))
            {
                return table as T;
            }
            return null;
        }
    }
}
