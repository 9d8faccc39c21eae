/*
 * Holds weapon definition rows from XML, reachable by position or by WeaponID. The path and buffer
 * Load overloads both build an XmlDocument and give it to __Load, which reads eleven attributes
 * per Weapon element, appends the row to a list and indexes it by WeaponID. Only the path overload
 * records a file name, which ReLoad needs to clear and read again.
 */
namespace MobileClient
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Xml;

    /// <summary>
    /// A plain data row. TargetWeaponID and AdvancedUse_WeaponID are read as plain numbers, and
    /// nothing here checks that they name an existing WeaponID.
    /// </summary>
    public class Weapon
    {
        public uint WeaponID;
        public byte Property;
        public byte Star;
        public byte MaxLevel;
        public uint SkillID;
        public uint TargetWeaponID;
        public uint AdvancedUse_renbi;
        public uint AdvancedUse_WeaponID;
        public byte AdvancedUse_WeaponCount;
        public string Description;
        public uint InitialExp;
    }

    public class WeaponTable : IBaseTable
    {
        /// <summary>
        /// A repeated WeaponID overwrites the earlier entry here, while the list keeps both rows.
        /// </summary>
        private Dictionary<uint, Weapon> m_mapKeyValues = new Dictionary<uint, Weapon>();
        private string m_strFileName;
        private ArrayList m_vecData = new ArrayList();

        public WeaponTable()
        {
            this.m_strFileName = string.Empty;
        }

        public bool ClearData()
        {
            this.m_vecData.Clear();
            this.m_mapKeyValues.Clear();
            return true;
        }

        public Weapon GetRecordByIndex(uint nIndex)
        {
            // An index at or past the count gives null.
            if (nIndex >= this.m_vecData.Count)
            {
                return null;
            }
            return (Weapon) this.m_vecData[(int) nIndex];
        }

        public Weapon GetRecordByKey(uint key1)
        {
            if (this.m_mapKeyValues.ContainsKey(key1))
            {
                return this.m_mapKeyValues[key1];
            }
            return null;
        }

        public uint GetRecordsCount()
        {
            return (uint) this.m_vecData.Count;
        }

        private bool __Load(XmlDocument xmlDoc)
        {
            XmlNodeList list = xmlDoc.SelectNodes("/WeaponTable/Weapon");
            if (list == null)
            {
                return false;
            }
            foreach (XmlNode node in list)
            {
                // Property, Star, MaxLevel and AdvancedUse_WeaponCount are bytes, so values above
                // 255 throw. Description takes the attribute text as is, but the attribute still
                // has to exist.
                Weapon weapon = new Weapon {
                    WeaponID = Convert.ToUInt32(node.Attributes["WeaponID"].Value),
                    Property = Convert.ToByte(node.Attributes["Property"].Value),
                    Star = Convert.ToByte(node.Attributes["Star"].Value),
                    MaxLevel = Convert.ToByte(node.Attributes["MaxLevel"].Value),
                    SkillID = Convert.ToUInt32(node.Attributes["SkillID"].Value),
                    TargetWeaponID = Convert.ToUInt32(node.Attributes["TargetWeaponID"].Value),
                    AdvancedUse_renbi = Convert.ToUInt32(node.Attributes["AdvancedUse_renbi"].Value),
                    AdvancedUse_WeaponID = Convert.ToUInt32(node.Attributes["AdvancedUse_WeaponID"].Value),
                    AdvancedUse_WeaponCount = Convert.ToByte(node.Attributes["AdvancedUse_WeaponCount"].Value),
                    Description = Convert.ToString(node.Attributes["Description"].Value),
                    InitialExp = Convert.ToUInt32(node.Attributes["InitialExp"].Value)
                };
                this.m_vecData.Add(weapon);
                this.m_mapKeyValues[weapon.WeaponID] = weapon;
            }
            return true;
        }

        public bool Load(string strPath)
        {
            if (!File.Exists(strPath))
            {
                return false;
            }
            // The path is saved before parsing, so ReLoad targets it even if this load throws.
            this.m_strFileName = strPath;
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(strPath);
            return this.__Load(xmlDoc);
        }

        public bool Load(byte[] buf)
        {
            Stream stream = new MemoryStream(buf);
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(stream);
            return this.__Load(xmlDoc);
        }

        public bool ReLoad()
        {
            // Returns false with the data intact when no path was stored. Otherwise the clear
            // happens before the read, so a missing file leaves the table empty.
            return (!(this.m_strFileName == string.Empty) && this.ClearData() && this.Load(this.m_strFileName));
        }
    }
}
