/*
 * One entry in an option list: name, value and group, written as attributes, plus optional
 * name/value properties written under properties. The string fields start empty. The property list
 * is created by AddProperty on first use, so Properties is null until something is added or
 * assigned.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Zaldaren.Bridgewater.Serialization.Json;
using Newtonsoft.Json.Converters;

namespace Zaldaren.Bridgewater.Frame
{
    public sealed class bwOptionListItem : bwInfiniteLifetimeMarshalByRefObject
    {
        public const string XML_NODE_NAME = "listitem";

        private string m_strName = "";
        private string m_strValue = "";
        private string m_strGroup = "";
        private List<bwProperty> m_lProperties;

        public bwOptionListItem()
	    {

	    }

        /// <summary>
        /// Stores the arguments as given. A null argument replaces the empty default, and
        /// XmlSerializer then leaves that attribute out.
        /// </summary>
        public bwOptionListItem(string strName, string strValue, string strGroup)
            : this()
	    {
            m_strName = strName;
            m_strValue = strValue;
            m_strGroup = strGroup;
	    }

        /// <summary>
        /// Appends in call order without checking names, so adding the same name twice writes two
        /// property elements. Returns the same instance.
        /// </summary>
        public bwProperty AddProperty(bwProperty oProperty)
        {
            if (m_lProperties == null)
            {
                m_lProperties = new List<bwProperty>();
            }

            m_lProperties.Add(oProperty);
            return oProperty;
        }

        /// <summary>
        /// Wraps the pair in a new bwProperty before delegating, so each call adds a separate
        /// object.
        /// </summary>
        public bwProperty AddProperty(string strName, string strValue)
        {
            return this.AddProperty(new bwProperty(strName, strValue));
        }

        [XmlAttribute("name")]
        public string Name
        {
            set { m_strName = value; }
            get { return m_strName; }
        }

        [XmlAttribute("value")]
        public string Value
        {
            set { m_strValue = value; }
            get { return m_strValue; }
        }

        [XmlAttribute("group")]
        public string Group
        {
            set { m_strGroup = value; }
            get { return m_strGroup; }
        }

        [XmlArray("properties")]
        [XmlArrayItem(typeof(bwProperty), ElementName = "property")]
        public List<bwProperty> Properties
        {
            set { m_lProperties = value; }
            get { return m_lProperties; }
        }
    }
}
