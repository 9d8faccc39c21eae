/*
 * Loads PvpCost rows from XML into a single list, with no key lookup, so a row is reached only by
 * its position in the file. Load(path) records the file for ReLoad, which empties the list and
 * reads it again. Load(bytes) parses a buffer without recording anything. Repeated loads without
 * ClearData append further rows.
 */
namespace MobileClient
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Xml;

    public class PvpCost
    {
        public int con_num;
        public int reward_num;
        public int reward_fish;
    }

    /// <summary>
    /// PvP entry costs and rewards in file order: row 0 for coins, row 1 for jade.
    /// </summary>
    public class PvpCostTable : IBaseTable
    {
        private string m_strFileName;
        /// <summary>
        /// The only store, so moving or inserting a row in the file changes which record each index
        /// returns.
        /// </summary>
        private ArrayList m_vecData = new ArrayList();

        public PvpCostTable()
        {
            this.m_strFileName = string.Empty;
        }

        public bool ClearData()
        {
            // Only the list needs clearing, since no dictionary is kept.
            this.m_vecData.Clear();
            return true;
        }

        /// <summary>
        /// Indexes 0 and 1 give null when the file has fewer rows, so callers must handle a null
        /// record.
        /// </summary>
        public PvpCost GetRecordByIndex(uint nIndex)
        {
            if (nIndex >= this.m_vecData.Count)
            {
                return null;
            }
            return (PvpCost) this.m_vecData[(int) nIndex];
        }

        public uint GetRecordsCount()
        {
            return (uint) this.m_vecData.Count;
        }

        private bool __Load(XmlDocument xmlDoc)
        {
            XmlNodeList list = xmlDoc.SelectNodes("/PvpCostTable/PvpCost");
            if (list == null)
            {
                return false;
            }
            foreach (XmlNode node in list)
            {
                PvpCost pvpCost = new PvpCost {
                    con_num = Convert.ToInt32(node.Attributes["con_num"].Value),
                    reward_num = Convert.ToInt32(node.Attributes["reward_num"].Value),
                    reward_fish = Convert.ToInt32(node.Attributes["reward_fish"].Value)
                };
                this.m_vecData.Add(pvpCost);
            }
            return true;
        }

        public bool Load(string strPath)
        {
            if (!File.Exists(strPath))
            {
                return false;
            }
            this.m_strFileName = strPath;
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(strPath);
            return this.__Load(xmlDoc);
        }

        public bool Load(byte[] buf)
        {
            // Malformed XML throws XmlException from xmlDoc.Load. The false result is reserved for
            // a missing file in the path overload.
            Stream stream = new MemoryStream(buf);
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(stream);
            return this.__Load(xmlDoc);
        }

        public bool ReLoad()
        {
            // With no stored path this returns false and keeps the current rows. If the file has
            // vanished, the rows are already cleared when false comes back.
            return (!(this.m_strFileName == string.Empty) && this.ClearData() && this.Load(this.m_strFileName));
        }
    }
}
