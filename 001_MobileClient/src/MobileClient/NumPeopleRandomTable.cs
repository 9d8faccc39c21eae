/*
 * Reads one row per hour from XML, with two pairs of lower and upper limits. It holds the rows
 * both as a file-ordered list and as a dictionary keyed by the byte Hour. The path overload of
 * Load stores the file name that ReLoad uses to clear the table and parse the file again. The
 * buffer overload stores nothing. Nothing checks the values beyond their numeric type.
 */
namespace MobileClient
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Xml;

    public class NumPeopleRandom
    {
        /// <summary>
        /// Any value from 0 to 255 is accepted. No check keeps it within the hours of a day.
        /// </summary>
        public byte Hour;
        public uint LowerLimit_1;
        public uint UpperLimit_1;
        public uint LowerLimit_2;
        public uint UpperLimit_2;
    }

    /// <summary>
    /// Ranges for the shown number of players per mode, keyed by the hour of the day.
    /// </summary>
    public class NumPeopleRandomTable : IBaseTable
    {
        /// <summary>
        /// A repeated hour keeps its later row here, while the list keeps every row.
        /// </summary>
        private Dictionary<byte, NumPeopleRandom> m_mapKeyValues = new Dictionary<byte, NumPeopleRandom>();
        private string m_strFileName;
        private ArrayList m_vecData = new ArrayList();

        public NumPeopleRandomTable()
        {
            this.m_strFileName = string.Empty;
        }

        public bool ClearData()
        {
            this.m_vecData.Clear();
            this.m_mapKeyValues.Clear();
            return true;
        }

        public NumPeopleRandom GetRecordByIndex(uint nIndex)
        {
            if (nIndex >= this.m_vecData.Count)
            {
                return null;
            }
            return (NumPeopleRandom) this.m_vecData[(int) nIndex];
        }

        /// <summary>
        /// An hour with no row in the file gives null. Callers holding an int hour must cast it to
        /// byte first.
        /// </summary>
        public NumPeopleRandom GetRecordByKey(byte key1)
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
            XmlNodeList list = xmlDoc.SelectNodes("/NumPeopleRandomTable/NumPeopleRandom");
            if (list == null)
            {
                return false;
            }
            foreach (XmlNode node in list)
            {
                NumPeopleRandom numPeopleRandom = new NumPeopleRandom {
                    Hour = Convert.ToByte(node.Attributes["Hour"].Value),
                    LowerLimit_1 = Convert.ToUInt32(node.Attributes["LowerLimit_1"].Value),
                    UpperLimit_1 = Convert.ToUInt32(node.Attributes["UpperLimit_1"].Value),
                    LowerLimit_2 = Convert.ToUInt32(node.Attributes["LowerLimit_2"].Value),
                    UpperLimit_2 = Convert.ToUInt32(node.Attributes["UpperLimit_2"].Value)
                };
                // List position is file order, not the hour. GetRecordByIndex(3) is hour 3 only if
                // the file lists hours from 0 in order with none missing.
                this.m_vecData.Add(numPeopleRandom);
                this.m_mapKeyValues[numPeopleRandom.Hour] = numPeopleRandom;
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
            // The buffer must hold a whole XML document. Malformed input throws XmlException
            // instead of returning false.
            Stream stream = new MemoryStream(buf);
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(stream);
            return this.__Load(xmlDoc);
        }

        public bool ReLoad()
        {
            // Returns false without changing anything when no path was loaded. Otherwise the rows
            // are cleared before the file is read again.
            return (!(this.m_strFileName == string.Empty) && this.ClearData() && this.Load(this.m_strFileName));
        }
    }
}
