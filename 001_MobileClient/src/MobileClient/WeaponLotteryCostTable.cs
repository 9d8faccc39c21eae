/*
 * Holds lottery cost rows read from XML and looked up by the pair of Type and Num. Both Load
 * overloads parse into an XmlDocument and hand it to __Load, which appends each row to an ordered
 * list and stores it in a dictionary under a ComplexKey2 built from those two fields.
 * GetRecordByKey rebuilds the same key from its two arguments.
 */
namespace MobileClient
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Xml;

    public class WeaponLotteryCost
    {
        public int Type;
        public int Num;
        public short Cost;
    }

    public class WeaponLotteryCostTable : IBaseTable
    {
        /// <summary>
        /// Key equality and hashing come from the ComplexKeyComparer2 passed here, so lookups with
        /// a freshly built key depend on that comparer.
        /// </summary>
        private Dictionary<ComplexKey2<int, int>, WeaponLotteryCost> m_mapKeyValues = new Dictionary<ComplexKey2<int, int>, WeaponLotteryCost>(new ComplexKeyComparer2<int, int>());
        private string m_strFileName;
        private ArrayList m_vecData = new ArrayList();

        public WeaponLotteryCostTable()
        {
            this.m_strFileName = string.Empty;
        }

        public bool ClearData()
        {
            this.m_vecData.Clear();
            this.m_mapKeyValues.Clear();
            return true;
        }

        public WeaponLotteryCost GetRecordByIndex(uint nIndex)
        {
            if (nIndex >= this.m_vecData.Count)
            {
                return null;
            }
            return (WeaponLotteryCost) this.m_vecData[(int) nIndex];
        }

        public WeaponLotteryCost GetRecordByKey(int key1, int key2)
        {
            // For example, GetRecordByKey(1, 10) finds the row loaded with Type 1 and Num 10. The
            // argument order must match (Type, Num).
            ComplexKey2<int, int> key = new ComplexKey2<int, int>(key1, key2);
            if (this.m_mapKeyValues.ContainsKey(key))
            {
                return this.m_mapKeyValues[key];
            }
            return null;
        }

        public uint GetRecordsCount()
        {
            return (uint) this.m_vecData.Count;
        }

        private bool __Load(XmlDocument xmlDoc)
        {
            XmlNodeList list = xmlDoc.SelectNodes("/WeaponLotteryCostTable/WeaponLotteryCost");
            if (list == null)
            {
                return false;
            }
            foreach (XmlNode node in list)
            {
                // Cost is a short, so a value above 32767 makes Convert.ToInt16 throw
                // OverflowException.
                WeaponLotteryCost cost = new WeaponLotteryCost {
                    Type = Convert.ToInt32(node.Attributes["Type"].Value),
                    Num = Convert.ToInt32(node.Attributes["Num"].Value),
                    Cost = Convert.ToInt16(node.Attributes["Cost"].Value)
                };
                this.m_vecData.Add(cost);
                // A second row with the same Type and Num overwrites the first in the dictionary,
                // but both stay in the list.
                this.m_mapKeyValues[new ComplexKey2<int, int>(cost.Type, cost.Num)] = cost;
            }
            return true;
        }

        public bool Load(string strPath)
        {
            if (!File.Exists(strPath))
            {
                return false;
            }
            // Stored before parsing, so the path is remembered even if the XML is malformed.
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
            // Needs a prior Load(string), because the buffer overload leaves the stored path
            // empty. Both collections are cleared before the file is read again.
            return (!(this.m_strFileName == string.Empty) && this.ClearData() && this.Load(this.m_strFileName));
        }
    }
}
