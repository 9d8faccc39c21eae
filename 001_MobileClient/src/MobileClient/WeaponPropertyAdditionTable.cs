/*
 * Holds per-Type sets of ten ScoreBonus and ten CritRate float values, read from XML. Both Load
 * overloads parse their input into an XmlDocument and pass it to __Load, which builds one
 * WeaponPropertyAddition per element. __Load adds each row to an ordered list and to a dictionary
 * keyed by the Type byte. Callers read rows back by position with GetRecordByIndex or by Type with
 * GetRecordByKey, and ReLoad repeats the last path load after clearing.
 */
namespace MobileClient
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Xml;

    /// <summary>
    /// One row holds a Type byte and twenty floats. The suffixes 1 to 10 are only attribute names,
    /// and the class has no logic to pick a value by number.
    /// </summary>
    public class WeaponPropertyAddition
    {
        public byte Type;
        public float ScoreBonus_1;
        public float ScoreBonus_2;
        public float ScoreBonus_3;
        public float ScoreBonus_4;
        public float ScoreBonus_5;
        public float ScoreBonus_6;
        public float ScoreBonus_7;
        public float ScoreBonus_8;
        public float ScoreBonus_9;
        public float ScoreBonus_10;
        public float CritRate_1;
        public float CritRate_2;
        public float CritRate_3;
        public float CritRate_4;
        public float CritRate_5;
        public float CritRate_6;
        public float CritRate_7;
        public float CritRate_8;
        public float CritRate_9;
        public float CritRate_10;
    }

    public class WeaponPropertyAdditionTable : IBaseTable
    {
        /// <summary>
        /// Keyed by a byte, so at most 256 distinct Types can be reached by key, and a later
        /// duplicate overwrites an earlier one.
        /// </summary>
        private Dictionary<byte, WeaponPropertyAddition> m_mapKeyValues = new Dictionary<byte, WeaponPropertyAddition>();
        private string m_strFileName;
        private ArrayList m_vecData = new ArrayList();

        public WeaponPropertyAdditionTable()
        {
            this.m_strFileName = string.Empty;
        }

        public bool ClearData()
        {
            this.m_vecData.Clear();
            this.m_mapKeyValues.Clear();
            return true;
        }

        public WeaponPropertyAddition GetRecordByIndex(uint nIndex)
        {
            // An out-of-range index returns null rather than throwing.
            if (nIndex >= this.m_vecData.Count)
            {
                return null;
            }
            return (WeaponPropertyAddition) this.m_vecData[(int) nIndex];
        }

        public WeaponPropertyAddition GetRecordByKey(byte key1)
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
            XmlNodeList list = xmlDoc.SelectNodes("/WeaponPropertyAdditionTable/WeaponPropertyAddition");
            if (list == null)
            {
                return false;
            }
            foreach (XmlNode node in list)
            {
                // float.Parse uses the current culture, so under a culture whose decimal separator
                // is a comma, a value like 0.5 can parse differently or throw. All twenty
                // attributes must be present, or the missing one throws NullReferenceException.
                WeaponPropertyAddition addition = new WeaponPropertyAddition {
                    Type = Convert.ToByte(node.Attributes["Type"].Value),
                    ScoreBonus_1 = float.Parse(node.Attributes["ScoreBonus_1"].Value),
                    ScoreBonus_2 = float.Parse(node.Attributes["ScoreBonus_2"].Value),
                    ScoreBonus_3 = float.Parse(node.Attributes["ScoreBonus_3"].Value),
                    ScoreBonus_4 = float.Parse(node.Attributes["ScoreBonus_4"].Value),
                    ScoreBonus_5 = float.Parse(node.Attributes["ScoreBonus_5"].Value),
                    ScoreBonus_6 = float.Parse(node.Attributes["ScoreBonus_6"].Value),
                    ScoreBonus_7 = float.Parse(node.Attributes["ScoreBonus_7"].Value),
                    ScoreBonus_8 = float.Parse(node.Attributes["ScoreBonus_8"].Value),
                    ScoreBonus_9 = float.Parse(node.Attributes["ScoreBonus_9"].Value),
                    ScoreBonus_10 = float.Parse(node.Attributes["ScoreBonus_10"].Value),
                    CritRate_1 = float.Parse(node.Attributes["CritRate_1"].Value),
                    CritRate_2 = float.Parse(node.Attributes["CritRate_2"].Value),
                    CritRate_3 = float.Parse(node.Attributes["CritRate_3"].Value),
                    CritRate_4 = float.Parse(node.Attributes["CritRate_4"].Value),
                    CritRate_5 = float.Parse(node.Attributes["CritRate_5"].Value),
                    CritRate_6 = float.Parse(node.Attributes["CritRate_6"].Value),
                    CritRate_7 = float.Parse(node.Attributes["CritRate_7"].Value),
                    CritRate_8 = float.Parse(node.Attributes["CritRate_8"].Value),
                    CritRate_9 = float.Parse(node.Attributes["CritRate_9"].Value),
                    CritRate_10 = float.Parse(node.Attributes["CritRate_10"].Value)
                };
                this.m_vecData.Add(addition);
                // The row goes into the list first, so a duplicate Type still counts in
                // GetRecordsCount even though the key lookup returns only the later row.
                this.m_mapKeyValues[addition.Type] = addition;
            }
            return true;
        }

        public bool Load(string strPath)
        {
            if (!File.Exists(strPath))
            {
                return false;
            }
            // The path is kept before parsing, so a parse error still leaves it available to
            // ReLoad.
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
            // Unlike the path overload, this one leaves m_strFileName unchanged, so ReLoad cannot
            // repeat a buffer load.
            return this.__Load(xmlDoc);
        }

        public bool ReLoad()
        {
            // Short-circuits to false when no path is stored. Otherwise it empties both
            // collections first, so a vanished file leaves the table empty.
            return (!(this.m_strFileName == string.Empty) && this.ClearData() && this.Load(this.m_strFileName));
        }
    }
}
