/*
 * Reads rows that give the fish cost of each exchangeable item from XML, from a path or a buffer.
 * Each row is kept both in load order and in a dictionary keyed by ItemID; lookups return null
 * when the index or key is absent. ReLoad rereads only a path that Load(string) recorded, and it
 * clears both views first.
 */
namespace MobileClient
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Xml;

    public class FishConversion
    {
        public uint ItemID;
        public uint NeedFish;
        public string Description;
    }

    /// <summary>
    /// Fish each exchangeable item costs, keyed by ItemID.
    /// </summary>
    public class FishConversionTable : IBaseTable
    {
        /// <summary>
        /// A repeated ItemID leaves the last row in the dictionary and every row in m_vecData.
        /// </summary>
        private Dictionary<uint, FishConversion> m_mapKeyValues = new Dictionary<uint, FishConversion>();
        private string m_strFileName;
        private ArrayList m_vecData = new ArrayList();

        public FishConversionTable()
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
        /// Out-of-range indexes return null; for example, with 4 rows, valid indexes are 0 to 3.
        /// </summary>
        public FishConversion GetRecordByIndex(uint nIndex)
        {
            if (nIndex >= this.m_vecData.Count)
            {
                return null;
            }
            return (FishConversion) this.m_vecData[(int) nIndex];
        }

        public FishConversion GetRecordByKey(uint key1)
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
        /// Convert.ToUInt32 throws OverflowException on negative text such as -1 and
        /// FormatException on non-numeric text. A missing Description attribute throws before
        /// Convert.ToString runs. Rows added before a throw remain.
        /// </summary>
        private bool __Load(XmlDocument xmlDoc)
        {
            XmlNodeList list = xmlDoc.SelectNodes("/FishConversionTable/FishConversion");
            if (list == null)
            {
                return false;
            }
            foreach (XmlNode node in list)
            {
                FishConversion fishConversion = new FishConversion {
                    ItemID = Convert.ToUInt32(node.Attributes["ItemID"].Value),
                    NeedFish = Convert.ToUInt32(node.Attributes["NeedFish"].Value),
                    Description = Convert.ToString(node.Attributes["Description"].Value)
                };
                this.m_vecData.Add(fishConversion);
                this.m_mapKeyValues[fishConversion.ItemID] = fishConversion;
            }
            return true;
        }

        /// <summary>
        /// Stores the path before parsing and appends to any rows already held, so loading twice
        /// without ClearData doubles m_vecData.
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
        /// Leaves the stored path unchanged, so a later ReLoad reads the last path load, not this
        /// buffer.
        /// </summary>
        public bool Load(byte[] buf)
        {
            Stream stream = new MemoryStream(buf);
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(stream);
            return this.__Load(xmlDoc);
        }

        /// <summary>
        /// Returns false without clearing when no path is stored. If the file is gone, the rows are
        /// cleared and stay empty.
        /// </summary>
        public bool ReLoad()
        {
            return (!(this.m_strFileName == string.Empty) && this.ClearData() && this.Load(this.m_strFileName));
        }
    }
}
