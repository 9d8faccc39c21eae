/*
 * Keeps weapon experience rows parsed from XML, both in document order and keyed by Level. Either
 * Load overload builds an XmlDocument from a path or a byte buffer and passes it to __Load, which
 * appends every WeaponExp element to both collections. Loading again without ClearData adds to the
 * list, and only the path overload remembers a file for ReLoad.
 */
namespace MobileClient
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Xml;

    public class WeaponExp
    {
        public byte Level;
        public uint Exp;
        public uint ExpSUM;
    }

    public class WeaponExpTable : IBaseTable
    {
        /// <summary>
        /// A repeated Level replaces the earlier entry here, but m_vecData still holds both rows,
        /// so the count and key lookups can disagree.
        /// </summary>
        private Dictionary<byte, WeaponExp> m_mapKeyValues = new Dictionary<byte, WeaponExp>();
        private string m_strFileName;
        private ArrayList m_vecData = new ArrayList();

        public WeaponExpTable()
        {
            this.m_strFileName = string.Empty;
        }

        public bool ClearData()
        {
            this.m_vecData.Clear();
            this.m_mapKeyValues.Clear();
            return true;
        }

        public WeaponExp GetRecordByIndex(uint nIndex)
        {
            // An index at or beyond the count returns null instead of throwing.
            if (nIndex >= this.m_vecData.Count)
            {
                return null;
            }
            return (WeaponExp) this.m_vecData[(int) nIndex];
        }

        public WeaponExp GetRecordByKey(byte key1)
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
            XmlNodeList list = xmlDoc.SelectNodes("/WeaponExpTable/WeaponExp");
            if (list == null)
            {
                return false;
            }
            foreach (XmlNode node in list)
            {
                // A missing attribute throws NullReferenceException, and a Level outside 0 to 255
                // throws OverflowException. Rows added before the bad one stay loaded.
                WeaponExp exp = new WeaponExp {
                    Level = Convert.ToByte(node.Attributes["Level"].Value),
                    Exp = Convert.ToUInt32(node.Attributes["Exp"].Value),
                    ExpSUM = Convert.ToUInt32(node.Attributes["ExpSUM"].Value)
                };
                this.m_vecData.Add(exp);
                this.m_mapKeyValues[exp.Level] = exp;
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
            Stream stream = new MemoryStream(buf);
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(stream);
            return this.__Load(xmlDoc);
        }

        public bool ReLoad()
        {
            // Fails without clearing when no path was ever loaded. Otherwise both collections are
            // emptied first, so if the file has since vanished the table ends up empty.
            return (!(this.m_strFileName == string.Empty) && this.ClearData() && this.Load(this.m_strFileName));
        }
    }
}
