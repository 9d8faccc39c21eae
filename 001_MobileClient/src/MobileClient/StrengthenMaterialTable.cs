/*
 * Reads strengthening-material rows from XML, each an ItemID with a byte Property and a uint Exp.
 * Each row is kept in a list in file order and in a dictionary by ItemID. Load(path) remembers the
 * file, so ReLoad can clear both views and load it again. Load(bytes) remembers nothing, so a
 * table filled only from a buffer cannot be reloaded.
 */
namespace MobileClient
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Xml;

    public class StrengthenMaterial
    {
        public uint ItemID;
        /// <summary>
        /// Parsed with Convert.ToByte, so values outside 0 to 255 throw OverflowException during
        /// the load.
        /// </summary>
        public byte Property;
        /// <summary>
        /// Parsed as uint, so negative text throws OverflowException, and the value may be zero.
        /// </summary>
        public uint Exp;
    }

    /// <summary>
    /// Strengthening materials keyed by ItemID: the property they carry and the exp they give.
    /// </summary>
    public class StrengthenMaterialTable : IBaseTable
    {
        /// <summary>
        /// An ItemID listed twice keeps only its later row here, while GetRecordsCount still counts
        /// both.
        /// </summary>
        private Dictionary<uint, StrengthenMaterial> m_mapKeyValues = new Dictionary<uint, StrengthenMaterial>();
        private string m_strFileName;
        private ArrayList m_vecData = new ArrayList();

        public StrengthenMaterialTable()
        {
            this.m_strFileName = string.Empty;
        }

        public bool ClearData()
        {
            this.m_vecData.Clear();
            this.m_mapKeyValues.Clear();
            return true;
        }

        public StrengthenMaterial GetRecordByIndex(uint nIndex)
        {
            if (nIndex >= this.m_vecData.Count)
            {
                return null;
            }
            return (StrengthenMaterial) this.m_vecData[(int) nIndex];
        }

        /// <summary>
        /// An ItemID with no row gives null, so a caller can test for a record without catching an
        /// exception.
        /// </summary>
        public StrengthenMaterial GetRecordByKey(uint key1)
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
            // The absolute path needs the root to be StrengthenMaterialTable. Any other root
            // yields no rows and still returns true.
            XmlNodeList list = xmlDoc.SelectNodes("/StrengthenMaterialTable/StrengthenMaterial");
            if (list == null)
            {
                return false;
            }
            foreach (XmlNode node in list)
            {
                StrengthenMaterial strengthenMaterial = new StrengthenMaterial {
                    ItemID = Convert.ToUInt32(node.Attributes["ItemID"].Value),
                    Property = Convert.ToByte(node.Attributes["Property"].Value),
                    Exp = Convert.ToUInt32(node.Attributes["Exp"].Value)
                };
                this.m_vecData.Add(strengthenMaterial);
                this.m_mapKeyValues[strengthenMaterial.ItemID] = strengthenMaterial;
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
            // The buffer must hold a whole XML document. Malformed input throws XmlException from
            // xmlDoc.Load.
            Stream stream = new MemoryStream(buf);
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(stream);
            return this.__Load(xmlDoc);
        }

        public bool ReLoad()
        {
            // With no stored path nothing changes and the result is false. Otherwise the rows are
            // cleared before the file is read again.
            return (!(this.m_strFileName == string.Empty) && this.ClearData() && this.Load(this.m_strFileName));
        }
    }
}
