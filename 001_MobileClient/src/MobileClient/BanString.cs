/*
 * Loads id-and-text records from XML shaped as BanStringTable/BanString, either from a file path
 * or from a byte buffer. Both loaders parse into an XmlDocument and hand it to __Load, which
 * appends every record to a list in load order and to a map keyed by id. Only ReLoad clears the
 * data first, and it works only after a file Load has stored the path.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections;
using System.Collections.Generic;

namespace MobileClient
{
    public class BanString
    {
        public int id;
        public string content;
    }

    public class BanStringTable : IBaseTable
    {
        String m_strFileName;
        /// <summary>
        /// A duplicate id keeps the last record here, while m_vecData keeps every copy, so
        /// GetRecordsCount can exceed the number of distinct keys.
        /// </summary>
        Dictionary<int, BanString> m_mapKeyValues = new Dictionary<int, BanString>();
        ArrayList m_vecData = new ArrayList();

        public BanStringTable()
        {
            m_strFileName = String.Empty;
        }

        bool __Load(XmlDocument xmlDoc)
        {

            XmlNodeList nodeList = xmlDoc.SelectNodes("/BanStringTable/BanString");

            if (nodeList == null)
                return false;

            foreach (XmlNode node in nodeList)
            {
                BanString stuff = new BanString();
                // Each node needs both an id and a content attribute. If one is missing, the
                // indexer returns null and .Value throws. A non-numeric id makes Convert.ToInt32
                // throw. Either way, the records added before that node stay loaded.
                stuff.id = Convert.ToInt32(node.Attributes["id"].Value);
                stuff.content = Convert.ToString(node.Attributes["content"].Value);





                m_vecData.Add(stuff);
                m_mapKeyValues[stuff.id] = stuff;
            }
            return true;
        }

        public bool Load(String strPath)
        {
            // A missing file returns false before m_strFileName changes, so ReLoad keeps using the
            // earlier path.
            if (File.Exists(strPath) == false)
                return false;

            m_strFileName = strPath;

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(strPath);
            return __Load(xmlDoc);
        }

        public bool Load(byte[] buf)
        {
            MemoryStream ms = new MemoryStream(buf);
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(ms);
            return __Load(xmlDoc);
        }

        public bool ReLoad()
        {
            if (m_strFileName == String.Empty)
                return false;

            return ClearData() && Load(m_strFileName);
        }

        public bool ClearData()
        {
            m_vecData.Clear();
            m_mapKeyValues.Clear();
            return true;
        }

        public uint GetRecordsCount()
        {
            return (uint)m_vecData.Count;
        }

        public BanString GetRecordByIndex(uint nIndex)
        {
            if (nIndex >= m_vecData.Count)
                return null;

            return (BanString)m_vecData[(int)nIndex];
        }

        public BanString GetRecordByKey(int key1)
        {
            if (m_mapKeyValues.ContainsKey(key1))
                return m_mapKeyValues[key1];
            else
                return null;
        }

    }
} // --- end of namespace MobileClient."
