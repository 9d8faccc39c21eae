/*
 * Loads dragon bonus rows from XML, taken from a file path or an in-memory buffer, into two views:
 * a list in document order and a dictionary keyed by Level. Lookups read either view by position
 * or by key and return null when nothing matches. Only Load(string) records the file name, so
 * ReLoad works only after a path load; it clears both views and parses that file again.
 */
namespace MobileClient
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Xml;

    /// <summary>
    /// Score and money bonus per dragon level, keyed by Level.
    /// </summary>
    public class DragonAdditionTable : IBaseTable
    {
        /// <summary>
        /// Because the key is a byte, at most 256 distinct levels exist. A later row with the same
        /// Level overwrites the earlier one here, while both stay in m_vecData.
        /// </summary>
        private Dictionary<byte, DragonAddition> m_mapKeyValues = new Dictionary<byte, DragonAddition>();
        private string m_strFileName;
        private ArrayList m_vecData = new ArrayList();

        public DragonAdditionTable()
        {
            this.m_strFileName = string.Empty;
        }

        public bool ClearData()
        {
            this.m_vecData.Clear();
            this.m_mapKeyValues.Clear();
            return true;
        }

        /// <summary>
        /// The uint is compared with the int Count as a long, so every nIndex is range-checked. For
        /// example, with 3 records, index 3 returns null.
        /// </summary>
        public DragonAddition GetRecordByIndex(uint nIndex)
        {
            if (nIndex >= this.m_vecData.Count)
            {
                return null;
            }
            return (DragonAddition) this.m_vecData[(int) nIndex];
        }

        public DragonAddition GetRecordByKey(byte key1)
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

        /// <summary>
        /// A missing attribute makes .Value throw NullReferenceException, and a Level outside 0 to
        /// 255 makes Convert.ToByte throw OverflowException. Rows added before the failing row stay
        /// loaded.
        /// </summary>
        private bool __Load(XmlDocument xmlDoc)
        {
            XmlNodeList list = xmlDoc.SelectNodes("/DragonAdditionTable/DragonAddition");
            if (list == null)
            {
                return false;
            }
            foreach (XmlNode node in list)
            {
                DragonAddition dragonAddition = new DragonAddition {
                    Level = Convert.ToByte(node.Attributes["Level"].Value),
                    ScoreAdd_1 = Convert.ToInt32(node.Attributes["ScoreAdd_1"].Value),
                    MoneyAdd_1 = Convert.ToInt32(node.Attributes["MoneyAdd_1"].Value),
                    ScoreAdd_2 = Convert.ToInt32(node.Attributes["ScoreAdd_2"].Value),
                    MoneyAdd_2 = Convert.ToInt32(node.Attributes["MoneyAdd_2"].Value),
                    ScoreAdd_3 = Convert.ToInt32(node.Attributes["ScoreAdd_3"].Value),
                    MoneyAdd_3 = Convert.ToInt32(node.Attributes["MoneyAdd_3"].Value),
                    ScoreAdd_4 = Convert.ToInt32(node.Attributes["ScoreAdd_4"].Value),
                    MoneyAdd_4 = Convert.ToInt32(node.Attributes["MoneyAdd_4"].Value),
                    ScoreAdd_5 = Convert.ToInt32(node.Attributes["ScoreAdd_5"].Value),
                    MoneyAdd_5 = Convert.ToInt32(node.Attributes["MoneyAdd_5"].Value)
                };
                this.m_vecData.Add(dragonAddition);
                this.m_mapKeyValues[dragonAddition.Level] = dragonAddition;
            }
            return true;
        }

        /// <summary>
        /// Nothing is cleared first, so a second Load appends each row to m_vecData again. The path
        /// is stored before parsing, so a file that fails to parse is still remembered for ReLoad.
        /// </summary>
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

        /// <summary>
        /// Leaves m_strFileName untouched. ReLoad after a buffer-only load returns false, and after
        /// an earlier path load it rereads that path, not this buffer.
        /// </summary>
        public bool Load(byte[] buf)
        {
            Stream stream = new MemoryStream(buf);
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(stream);
            return this.__Load(xmlDoc);
        }

        public bool ReLoad()
        {
            // With no stored path, it short-circuits and returns false before clearing anything.
            // If the file has since been removed, the data is already cleared when Load fails, and
            // the table is left empty.
            return (!(this.m_strFileName == string.Empty) && this.ClearData() && this.Load(this.m_strFileName));
        }
    }
}
