/*
 * Holds WeaponTenthProbability rows, each a WeaponID with a Level byte, read from XML. Both Load
 * overloads turn their input into an XmlDocument for __Load, which appends every matching element
 * to an ordered list and to a dictionary keyed by WeaponID. Lookups go by position or by WeaponID,
 * and ReLoad re-reads the last path after clearing.
 */
namespace MobileClient
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Xml;

    public class WeaponTenthProbability
    {
        public uint WeaponID;
        public byte Level;
    }

    public class WeaponTenthProbabilityTable : IBaseTable
    {
        /// <summary>
        /// When two rows share a WeaponID, the later one replaces the earlier here while the list
        /// keeps both.
        /// </summary>
        private Dictionary<uint, WeaponTenthProbability> m_mapKeyValues = new Dictionary<uint, WeaponTenthProbability>();
        private string m_strFileName;
        private ArrayList m_vecData = new ArrayList();

        public WeaponTenthProbabilityTable()
        {
            this.m_strFileName = string.Empty;
        }

        public bool ClearData()
        {
            this.m_vecData.Clear();
            this.m_mapKeyValues.Clear();
            return true;
        }

        public WeaponTenthProbability GetRecordByIndex(uint nIndex)
        {
            // Indices at or beyond the count return null instead of throwing.
            if (nIndex >= this.m_vecData.Count)
            {
                return null;
            }
            return (WeaponTenthProbability) this.m_vecData[(int) nIndex];
        }

        public WeaponTenthProbability GetRecordByKey(uint key1)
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
            // A document with a different root name matches no nodes, so this returns true with
            // nothing added.
            XmlNodeList list = xmlDoc.SelectNodes("/WeaponTenthProbabilityTable/WeaponTenthProbability");
            if (list == null)
            {
                return false;
            }
            foreach (XmlNode node in list)
            {
                // Level must fit in a byte. A missing attribute or a value over 255 throws, and
                // rows added before it stay loaded.
                WeaponTenthProbability probability = new WeaponTenthProbability {
                    WeaponID = Convert.ToUInt32(node.Attributes["WeaponID"].Value),
                    Level = Convert.ToByte(node.Attributes["Level"].Value)
                };
                this.m_vecData.Add(probability);
                this.m_mapKeyValues[probability.WeaponID] = probability;
            }
            return true;
        }

        public bool Load(string strPath)
        {
            if (!File.Exists(strPath))
            {
                return false;
            }
            // Recorded before parsing, so ReLoad reuses the path even after a failed parse.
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
            // Fails untouched without a stored path. Otherwise it clears first, so if the file is
            // gone the table stays empty.
            return (!(this.m_strFileName == string.Empty) && this.ClearData() && this.Load(this.m_strFileName));
        }
    }
}
