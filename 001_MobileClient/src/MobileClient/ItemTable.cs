/*
 * Loads item definitions from XML into a list in file order and a dictionary by ItemID. Each Item
 * is built from six required attributes on one element. Load(path) and Load(bytes) both parse
 * through __Load. Only the path overload records where the data came from, which ReLoad later
 * needs to clear the table and read the file again. Repeated loads without ClearData add to the
 * rows already held.
 */
namespace MobileClient
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Xml;

    public class Item
    {
        public uint ItemID;
        /// <summary>
        /// Parsed with Convert.ToByte, so an attribute above 255 or below 0 throws
        /// OverflowException during the load.
        /// </summary>
        public byte Type;
        public string Name;
        public string Description;
        public string PictrueID;
        public string NamePictrue;
    }

    /// <summary>
    /// Item definitions keyed by ItemID, also kept in file order for index access.
    /// </summary>
    public class ItemTable : IBaseTable
    {
        /// <summary>
        /// For a repeated ItemID the later row replaces the earlier one here, but both stay in
        /// m_vecData.
        /// </summary>
        private Dictionary<uint, Item> m_mapKeyValues = new Dictionary<uint, Item>();
        private string m_strFileName;
        private ArrayList m_vecData = new ArrayList();

        public ItemTable()
        {
            this.m_strFileName = string.Empty;
        }

        public bool ClearData()
        {
            this.m_vecData.Clear();
            this.m_mapKeyValues.Clear();
            return true;
        }

        public Item GetRecordByIndex(uint nIndex)
        {
            // An index at or past the end gives null rather than throwing. The parameter is uint,
            // so there is no negative index to check.
            if (nIndex >= this.m_vecData.Count)
            {
                return null;
            }
            return (Item) this.m_vecData[(int) nIndex];
        }

        public Item GetRecordByKey(uint key1)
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
            // Only Item elements directly under an ItemTable root are read. Other roots give an
            // empty list and a successful load with nothing added.
            XmlNodeList list = xmlDoc.SelectNodes("/ItemTable/Item");
            if (list == null)
            {
                return false;
            }
            foreach (XmlNode node in list)
            {
                Item item = new Item {
                    ItemID = Convert.ToUInt32(node.Attributes["ItemID"].Value),
                    Type = Convert.ToByte(node.Attributes["Type"].Value),
                    Name = Convert.ToString(node.Attributes["Name"].Value),
                    Description = Convert.ToString(node.Attributes["Description"].Value),
                    PictrueID = Convert.ToString(node.Attributes["PictrueID"].Value),
                    NamePictrue = Convert.ToString(node.Attributes["NamePictrue"].Value)
                };
                this.m_vecData.Add(item);
                this.m_mapKeyValues[item.ItemID] = item;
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
            // Malformed XML throws XmlException here. A false return only means the file does not
            // exist.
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
            // Clears first and then reads m_strFileName again. With no stored path the table is
            // left untouched and the result is false.
            return (!(this.m_strFileName == string.Empty) && this.ClearData() && this.Load(this.m_strFileName));
        }
    }
}
