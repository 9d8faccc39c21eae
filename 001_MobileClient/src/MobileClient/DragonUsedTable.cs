/*
 * Loads the food amounts that dragons use at each level from XML, taken from a path or a byte
 * buffer. Each row lands both in a list in document order and in a dictionary keyed by Level; the
 * index and key lookups return null on a miss. Loading never clears existing rows, whereas ReLoad
 * clears both views and rereads the last path given to Load(string).
 */
namespace MobileClient
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Xml;

    /// <summary>
    /// One record per XML row. Dragon 4 has only a Feather_4 amount, while dragons 1, 2, 3 and 5
    /// each have a Gigot amount and a Milk amount.
    /// </summary>
    public class DragonUsed
    {
        public byte Level;
        public int Gigot_1;
        public int Milk_1;
        public int Gigot_2;
        public int Milk_2;
        public int Gigot_3;
        public int Milk_3;
        public int Feather_4;
        public int Gigot_5;
        public int Milk_5;
    }

    /// <summary>
    /// Food each dragon needs at a level, keyed by Level; the suffix is the dragon's number.
    /// </summary>
    public class DragonUsedTable : IBaseTable
    {
        /// <summary>
        /// A duplicate Level keeps only its last row here, while m_vecData keeps all of them, so
        /// GetRecordsCount can exceed the number of distinct levels.
        /// </summary>
        private Dictionary<byte, DragonUsed> m_mapKeyValues = new Dictionary<byte, DragonUsed>();
        private string m_strFileName;
        private ArrayList m_vecData = new ArrayList();

        public DragonUsedTable()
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
        /// nIndex is checked against Count after widening both to long. For example, with 10 rows,
        /// index 9 returns the last row and index 10 returns null.
        /// </summary>
        public DragonUsed GetRecordByIndex(uint nIndex)
        {
            if (nIndex >= this.m_vecData.Count)
            {
                return null;
            }
            return (DragonUsed) this.m_vecData[(int) nIndex];
        }

        public DragonUsed GetRecordByKey(byte key1)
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
        /// A node with no matching rows adds nothing and still returns true. A missing attribute
        /// throws NullReferenceException, and a non-numeric value throws FormatException; either
        /// one ends the loop with earlier rows already added.
        /// </summary>
        private bool __Load(XmlDocument xmlDoc)
        {
            XmlNodeList list = xmlDoc.SelectNodes("/DragonUsedTable/DragonUsed");
            if (list == null)
            {
                return false;
            }
            foreach (XmlNode node in list)
            {
                DragonUsed dragonUsed = new DragonUsed {
                    Level = Convert.ToByte(node.Attributes["Level"].Value),
                    Gigot_1 = Convert.ToInt32(node.Attributes["Gigot_1"].Value),
                    Milk_1 = Convert.ToInt32(node.Attributes["Milk_1"].Value),
                    Gigot_2 = Convert.ToInt32(node.Attributes["Gigot_2"].Value),
                    Milk_2 = Convert.ToInt32(node.Attributes["Milk_2"].Value),
                    Gigot_3 = Convert.ToInt32(node.Attributes["Gigot_3"].Value),
                    Milk_3 = Convert.ToInt32(node.Attributes["Milk_3"].Value),
                    Feather_4 = Convert.ToInt32(node.Attributes["Feather_4"].Value),
                    Gigot_5 = Convert.ToInt32(node.Attributes["Gigot_5"].Value),
                    Milk_5 = Convert.ToInt32(node.Attributes["Milk_5"].Value)
                };
                this.m_vecData.Add(dragonUsed);
                this.m_mapKeyValues[dragonUsed.Level] = dragonUsed;
            }
            return true;
        }

        /// <summary>
        /// File.Exists returns false for a null or empty path, so such a call returns false without
        /// touching stored data. Otherwise the path is remembered before the XML is parsed.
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
        /// Does not record a file name, so ReLoad keeps pointing at whatever path was loaded last,
        /// or returns false if there is none.
        /// </summary>
        public bool Load(byte[] buf)
        {
            Stream stream = new MemoryStream(buf);
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(stream);
            return this.__Load(xmlDoc);
        }

        /// <summary>
        /// The order matters: the empty-path test runs first and leaves the data alone, and
        /// ClearData runs before Load so the reread does not append duplicates.
        /// </summary>
        public bool ReLoad()
        {
            return (!(this.m_strFileName == string.Empty) && this.ClearData() && this.Load(this.m_strFileName));
        }
    }
}
