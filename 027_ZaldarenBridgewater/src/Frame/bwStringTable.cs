/*
 * A named table of id and text strings, serialised as a "string_table" element with repeated
 * "string" children and keyed by its name. The string list is created lazily, so a table that
 * never had AddString called exposes Strings as null.
 */
using Zaldaren.Bridgewater.Common;
using Zaldaren.Bridgewater.Serialization.Json;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Frame
{
    [XmlRoot("string_table")]
    [DataContract()]
    public sealed class bwStringTable : bwInfiniteLifetimeMarshalByRefObject, IKeyedCollectionItem
    {
        public const string XML_NODE_NAME = "string_table";

        private List<bwString> m_lStrings;
        private string m_strName = "";

        public bwStringTable()
            : base()
        {
        }

        public bwStringTable(string name)
            : base()
        {
            m_strName = name;
        }

        public void AddString(bwString oString)
        {
            // Creating the list here covers both a fresh table and one whose Strings was set to
            // null.
            if (m_lStrings == null)
            {
                m_lStrings = new List<bwString>();
            }
            m_lStrings.Add(oString);
        }

        public void AddString(string strId, string strValue)
        {
            AddString(new bwString(strId, strValue));
        }

        [XmlAttribute("name")]
        [JsonProperty]
        public string Name
        {
            get { return m_strName; }
            set { m_strName = value; }
        }

        [XmlElement(typeof(bwString), ElementName = "string")]
        [JsonProperty]
        public List<bwString> Strings
        {
            get { return m_lStrings; }
            set { m_lStrings = value; }
        }

        /// <summary>
        /// This is an explicit interface member, so the key is reachable only through
        /// IKeyedCollectionItem, and XML skips it.
        /// </summary>
        [XmlIgnore]
        string IKeyedCollectionItem.Key => Name;
    }
}
