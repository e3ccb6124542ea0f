/*
 * Represents a named option with a value, plus optional nested options and name/value properties,
 * forming a tree written as option elements. The Add methods create the child lists on first use,
 * so Options and Properties stay null until something is added or assigned. Html5Value falls back
 * to Value when no separate HTML5 value was given, and XmlIgnore keeps it out of XML.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Zaldaren.Bridgewater.Frame
{
    public sealed class bwOption : bwOptionBase
    {
        public const string XML_NODE_NAME = "option";

        private string m_strValue = "";
        /// <summary>
        /// Null by default, which makes Html5Value return Value. An empty string is not null, so it
        /// would be returned as is. For example, new bwOption("a", "1") gives Html5Value "1", while
        /// new bwOption("a", "1", "2") gives "2".
        /// </summary>
        private string m_strHtml5Value;
        private List<bwOption> m_lOptions;
        private List<bwProperty> m_lProperties;

        public bwOption()
        {

        }

        /// <summary>
        /// Sets the name through the protected field inherited from bwOptionBase.
        /// </summary>
        public bwOption(string strName, string strValue)
            : this()
        {
            m_strName = strName;
            m_strValue = strValue;
        }

        public bwOption(string strName, string strValue, string strHtml5Value)
            : this()
        {
            m_strName = strName;
            m_strValue = strValue;
            m_strHtml5Value = strHtml5Value;
        }

        /// <summary>
        /// Appends in call order with no duplicate check and returns the same instance, so the
        /// caller can add grandchildren to it.
        /// </summary>
        public bwOption AddOption(bwOption oOption)
        {
            if (m_lOptions == null)
            {
                m_lOptions = new List<bwOption>();
            }

            m_lOptions.Add(oOption);
            return oOption;
        }

        public bwOption AddOption(string strName, string strValue)
        {
            return this.AddOption(new bwOption(strName, strValue));
        }

        /// <summary>
        /// Properties are kept in insertion order, and the same name may appear more than once.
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

        public bwProperty AddProperty(string strName, string strValue)
        {
            return this.AddProperty(new bwProperty(strName, strValue));
        }

        [XmlAttribute("value")]
        public string Value
        {
            set { m_strValue = value; }
            get { return m_strValue; }
        }

        /// <summary>
        /// XmlIgnore takes precedence over the XmlAttribute, so the value attribute in XML always
        /// comes from Value.
        /// </summary>
        [XmlAttribute("value")]
        [XmlIgnore]
        public string Html5Value
        {
            set { m_strHtml5Value = value; }
            // The null-coalescing read makes the three-argument constructor the only way, besides
            // the setter, to give this a value different from Value.
            get { return m_strHtml5Value ?? this.Value; }
        }

        [XmlArray("options")]
        [XmlArrayItem(typeof(bwOption), ElementName = "option")]
        public List<bwOption> Options
        {
            set { m_lOptions = value; }
            get { return m_lOptions; }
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
