/*
 * Reads fish package rows from XML, from a path or a buffer, into a list in document order and a
 * dictionary keyed by ID. Lookups by position or by ID return null when nothing matches. ReLoad
 * clears both views and rereads the path recorded by the last Load(string), and returns false if
 * no path was recorded.
 */
namespace MobileClient
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Xml;

    /// <summary>
    /// Use_gouyu and Get_Fish are unsigned, so a negative amount in the XML fails to load instead
    /// of being stored.
    /// </summary>
    public class FishPackage
    {
        public uint ID;
        public uint Use_gouyu;
        public uint Get_Fish;
    }

    /// <summary>
    /// Fish packages bought with jade, keyed by ID.
    /// </summary>
    public class FishPackageTable : IBaseTable
    {
        /// <summary>
        /// Last row wins for a repeated ID; every row, including duplicates, stays in m_vecData.
        /// </summary>
        private Dictionary<uint, FishPackage> m_mapKeyValues = new Dictionary<uint, FishPackage>();
        private string m_strFileName;
        private ArrayList m_vecData = new ArrayList();

        public FishPackageTable()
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
        /// Widens both sides to long before comparing, so any uint index is range-checked; an index
        /// equal to the row count returns null.
        /// </summary>
        public FishPackage GetRecordByIndex(uint nIndex)
        {
            if (nIndex >= this.m_vecData.Count)
            {
                return null;
            }
            return (FishPackage) this.m_vecData[(int) nIndex];
        }

        public FishPackage GetRecordByKey(uint key1)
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
        /// An empty node list adds nothing and still returns true. A missing attribute or a
        /// non-numeric value throws, leaving the rows already added in place.
        /// </summary>
        private bool __Load(XmlDocument xmlDoc)
        {
            XmlNodeList list = xmlDoc.SelectNodes("/FishPackageTable/FishPackage");
            if (list == null)
            {
                return false;
            }
            foreach (XmlNode node in list)
            {
                FishPackage fishPackage = new FishPackage {
                    ID = Convert.ToUInt32(node.Attributes["ID"].Value),
                    Use_gouyu = Convert.ToUInt32(node.Attributes["Use_gouyu"].Value),
                    Get_Fish = Convert.ToUInt32(node.Attributes["Get_Fish"].Value)
                };
                this.m_vecData.Add(fishPackage);
                this.m_mapKeyValues[fishPackage.ID] = fishPackage;
            }
            return true;
        }

        /// <summary>
        /// Appends without clearing, and records the path before parsing so ReLoad can retry a file
        /// that failed.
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
        /// The stored path is not changed, so ReLoad ignores this buffer.
        /// </summary>
        public bool Load(byte[] buf)
        {
            Stream stream = new MemoryStream(buf);
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(stream);
            return this.__Load(xmlDoc);
        }

        /// <summary>
        /// Returns false with data untouched when no path is stored. Otherwise it clears first, so
        /// a failed reread leaves the table empty.
        /// </summary>
        public bool ReLoad()
        {
            return (!(this.m_strFileName == string.Empty) && this.ClearData() && this.Load(this.m_strFileName));
        }
    }
}
