/*
 * Parses skill rows from XML into Skill records, with ten required attributes each. It keeps the
 * records in file order in a list and by SkillID in a dictionary. Load(path) keeps the path so
 * that ReLoad can clear both views and parse the same file again. Load(bytes) reads a buffer and
 * keeps no path. Loads without a ClearData first append to the existing rows.
 */
namespace MobileClient
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Xml;

    public class Skill
    {
        /// <summary>
        /// A short, so IDs must lie between -32768 and 32767. An attribute such as "40000" throws
        /// OverflowException while loading.
        /// </summary>
        public short SkillID;
        public byte Type;
        public byte SkillLevel;
        /// <summary>
        /// SkillTime and Count go through float.Parse with the current culture. "1.5" therefore
        /// reads as 1.5 only where the decimal separator is a dot.
        /// </summary>
        public float SkillTime;
        public float Count;
        public uint MinSkillUsed;
        public string SkillName;
        public string Description;
        public string CountDescription;
        public string AddSkill;
    }

    /// <summary>
    /// Weapon skills keyed by SkillID, also kept in file order for index access.
    /// </summary>
    public class SkillTable : IBaseTable
    {
        /// <summary>
        /// A repeated SkillID keeps its later row here, while both rows remain in the list and are
        /// counted.
        /// </summary>
        private Dictionary<short, Skill> m_mapKeyValues = new Dictionary<short, Skill>();
        private string m_strFileName;
        private ArrayList m_vecData = new ArrayList();

        public SkillTable()
        {
            this.m_strFileName = string.Empty;
        }

        public bool ClearData()
        {
            this.m_vecData.Clear();
            this.m_mapKeyValues.Clear();
            return true;
        }

        public Skill GetRecordByIndex(uint nIndex)
        {
            if (nIndex >= this.m_vecData.Count)
            {
                return null;
            }
            return (Skill) this.m_vecData[(int) nIndex];
        }

        /// <summary>
        /// An ID not in the file gives null rather than throwing.
        /// </summary>
        public Skill GetRecordByKey(short key1)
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
            XmlNodeList list = xmlDoc.SelectNodes("/SkillTable/Skill");
            if (list == null)
            {
                return false;
            }
            foreach (XmlNode node in list)
            {
                // All ten attributes must be present. A missing one throws NullReferenceException
                // and keeps the rows already added.
                Skill skill = new Skill {
                    SkillID = Convert.ToInt16(node.Attributes["SkillID"].Value),
                    Type = Convert.ToByte(node.Attributes["Type"].Value),
                    SkillLevel = Convert.ToByte(node.Attributes["SkillLevel"].Value),
                    SkillTime = float.Parse(node.Attributes["SkillTime"].Value),
                    Count = float.Parse(node.Attributes["Count"].Value),
                    MinSkillUsed = Convert.ToUInt32(node.Attributes["MinSkillUsed"].Value),
                    SkillName = Convert.ToString(node.Attributes["SkillName"].Value),
                    Description = Convert.ToString(node.Attributes["Description"].Value),
                    CountDescription = Convert.ToString(node.Attributes["CountDescription"].Value),
                    AddSkill = Convert.ToString(node.Attributes["AddSkill"].Value)
                };
                this.m_vecData.Add(skill);
                this.m_mapKeyValues[skill.SkillID] = skill;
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
            // Malformed XML throws XmlException from xmlDoc.Load instead of returning false.
            Stream stream = new MemoryStream(buf);
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(stream);
            return this.__Load(xmlDoc);
        }

        public bool ReLoad()
        {
            // Returns false when no path was stored. A file removed since then leaves the table
            // empty with false returned.
            return (!(this.m_strFileName == string.Empty) && this.ClearData() && this.Load(this.m_strFileName));
        }
    }
}
