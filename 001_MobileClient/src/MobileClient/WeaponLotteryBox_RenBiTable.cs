/*
 * Holds WeaponLotteryBox_RenBi rows, each an id_1 paired with a level_1 byte, loaded from XML.
 * Load from a path or from a byte buffer produces an XmlDocument that __Load walks, pushing each
 * element into a list in document order and into a dictionary under its id_1. Records come back by
 * position or by id_1, and ReLoad clears both collections before reading the remembered path
 * again.
 */
namespace MobileClient
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Xml;

    public class WeaponLotteryBox_RenBi
    {
        public uint id_1;
        public byte level_1;
    }

    public class WeaponLotteryBox_RenBiTable : IBaseTable
    {
        /// <summary>
        /// A duplicate id_1 overwrites the earlier row in this dictionary, while m_vecData and
        /// GetRecordsCount still include both.
        /// </summary>
        private Dictionary<uint, WeaponLotteryBox_RenBi> m_mapKeyValues = new Dictionary<uint, WeaponLotteryBox_RenBi>();
        private string m_strFileName;
        private ArrayList m_vecData = new ArrayList();

        public WeaponLotteryBox_RenBiTable()
        {
            this.m_strFileName = string.Empty;
        }

        public bool ClearData()
        {
            this.m_vecData.Clear();
            this.m_mapKeyValues.Clear();
            return true;
        }

        public WeaponLotteryBox_RenBi GetRecordByIndex(uint nIndex)
        {
            if (nIndex >= this.m_vecData.Count)
            {
                return null;
            }
            return (WeaponLotteryBox_RenBi) this.m_vecData[(int) nIndex];
        }

        public WeaponLotteryBox_RenBi GetRecordByKey(uint key1)
        {
            // An unknown key returns null.
            WeaponLotteryBox_RenBi value;
            // TryGetValue does the lookup in one pass instead of a ContainsKey check followed by
            // the indexer.
            if (this.m_mapKeyValues.TryGetValue(key1, out value))
            {
                return value;
            }
            return null;
        }

        public uint GetRecordsCount()
        {
            return (uint) this.m_vecData.Count;
        }

        private bool __Load(XmlDocument xmlDoc)
        {
            XmlNodeList list = xmlDoc.SelectNodes("/WeaponLotteryBox_RenBiTable/WeaponLotteryBox_RenBi");
            if (list == null)
            {
                return false;
            }
            foreach (XmlNode node in list)
            {
                // Both attributes must be present. Convert.ToUInt32 rejects a negative id_1 with
                // OverflowException.
                WeaponLotteryBox_RenBi yu = new WeaponLotteryBox_RenBi {
                    id_1 = Convert.ToUInt32(node.Attributes["id_1"].Value),
                    level_1 = Convert.ToByte(node.Attributes["level_1"].Value)
                };
                this.m_vecData.Add(yu);
                this.m_mapKeyValues[yu.id_1] = yu;
            }
            return true;
        }

        public bool Load(string strPath)
        {
            if (!File.Exists(strPath))
            {
                return false;
            }
            // Set before parsing, so a malformed file is still the one ReLoad will try.
            this.m_strFileName = strPath;
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(strPath);
            return this.__Load(xmlDoc);
        }

        public bool Load(byte[] buf)
        {
            // A null buf makes the MemoryStream constructor throw before any parsing. This
            // overload never sets m_strFileName.
            Stream stream = new MemoryStream(buf);
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(stream);
            return this.__Load(xmlDoc);
        }

        public bool ReLoad()
        {
            // Returns false untouched if no path was loaded. Otherwise it clears first, so a
            // missing file leaves an empty table.
            return (!(this.m_strFileName == string.Empty) && this.ClearData() && this.Load(this.m_strFileName));
        }
    }
}
