/*
 * Reads an XML file or byte buffer whose rows each carry a WeaponID, and keeps every row in two
 * views: a list in file order for GetRecordByIndex and a dictionary by WeaponID for GetRecordByKey
 * and HasKey. Load(path) records the path so ReLoad can empty both views and parse the same file
 * again. Load(bytes) records no path. Each load appends to what is already held, so ClearData must
 * run first to replace the data rather than add to it.
 */
namespace MobileClient
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Xml;

    public class FiveStarWeaponAbility
    {
        public uint WeaponID;
    }

    /// <summary>
    /// Weapons with a five-star ability, keyed by WeaponID.
    /// </summary>
    public class FiveStarWeaponAbilityTable : IBaseTable
    {
        /// <summary>
        /// A WeaponID that appears twice keeps only its later row here, while the list keeps both,
        /// so GetRecordsCount can exceed the number of distinct keys.
        /// </summary>
        private Dictionary<uint, FiveStarWeaponAbility> m_mapKeyValues = new Dictionary<uint, FiveStarWeaponAbility>();
        private string m_strFileName;
        private ArrayList m_vecData = new ArrayList();

        public FiveStarWeaponAbilityTable()
        {
            this.m_strFileName = string.Empty;
        }

        public bool ClearData()
        {
            this.m_vecData.Clear();
            this.m_mapKeyValues.Clear();
            return true;
        }

        public FiveStarWeaponAbility GetRecordByIndex(uint nIndex)
        {
            if (nIndex >= this.m_vecData.Count)
            {
                return null;
            }
            return (FiveStarWeaponAbility) this.m_vecData[(int) nIndex];
        }

        public FiveStarWeaponAbility GetRecordByKey(uint key1)
        {
            if (this.m_mapKeyValues.ContainsKey(key1))
            {
                return this.m_mapKeyValues[key1];
            }
            return null;
        }

        /// <summary>
        /// The int is cast to uint, so in an unchecked context -1 looks up 4294967295 instead of
        /// failing.
        /// </summary>
        public bool HasKey(int key1)
        {
            return this.m_mapKeyValues.ContainsKey((uint) key1);
        }

        public uint GetRecordsCount()
        {
            return (uint) this.m_vecData.Count;
        }

        private bool __Load(XmlDocument xmlDoc)
        {
            // A document whose root element has another name matches no nodes, so the load still
            // returns true but adds no rows.
            XmlNodeList list = xmlDoc.SelectNodes("/FiveStarWeaponAbilityTable/FiveStarWeaponAbility");
            if (list == null)
            {
                return false;
            }
            foreach (XmlNode node in list)
            {
                FiveStarWeaponAbility fiveStarWeaponAbility = new FiveStarWeaponAbility {
                    WeaponID = Convert.ToUInt32(node.Attributes["WeaponID"].Value)
                };
                this.m_vecData.Add(fiveStarWeaponAbility);
                this.m_mapKeyValues[fiveStarWeaponAbility.WeaponID] = fiveStarWeaponAbility;
            }
            return true;
        }

        public bool Load(string strPath)
        {
            if (!File.Exists(strPath))
            {
                return false;
            }
            // The path is stored before parsing, so ReLoad still targets this file even if its XML
            // fails to parse.
            this.m_strFileName = strPath;
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(strPath);
            return this.__Load(xmlDoc);
        }

        public bool Load(byte[] buf)
        {
            // Malformed XML makes xmlDoc.Load throw XmlException; this overload never returns
            // false unless __Load does.
            Stream stream = new MemoryStream(buf);
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(stream);
            return this.__Load(xmlDoc);
        }

        public bool ReLoad()
        {
            // Returns false when no file was ever loaded by path. If the file has gone since then,
            // ClearData has already emptied the table, so the result is false with no rows.
            return (!(this.m_strFileName == string.Empty) && this.ClearData() && this.Load(this.m_strFileName));
        }
    }
}
