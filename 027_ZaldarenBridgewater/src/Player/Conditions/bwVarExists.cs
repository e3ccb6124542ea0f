/*
 * Condition statement that names one variable by a raw string and its eValueType. XML writes both
 * as the value and type attributes, while JSON replaces the string with the typed JsonValue.
 */
using System;
using System.Xml.Serialization;
using Zaldaren.Bridgewater.Player.Objects;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Conditions
{
    public sealed class bwVarExists : bwConditionStatement
    {
        public const string XML_NODE_NAME = "varexists";

        /// <summary>
        /// Defaults to an empty string typed str.
        /// </summary>
        private string m_strValue = "";
        private eValueType m_vType = eValueType.str;

        public bwVarExists()
            : base()
        {
        }

        public bwVarExists(string strValue, eValueType vType)
            : base()
        {
            m_strValue = strValue;
            m_vType = vType;
        }

        public object SerializeAsValue()
        {
            return eValueTypeJsonSerializer.Serialize(this.Type, this.Value);
        }

        [JsonIgnore]
        [XmlAttribute("value")]
        public string Value
        {
            get
            {
                return m_strValue;
            }
            set
            {
                m_strValue = value;
            }
        }

        /// <summary>
        /// Unlike the JSON getters in bwCompare and bwIsDescendant, this calls Serialize rather
        /// than SerializeForJson and has no converter. It therefore yields the same object as
        /// SerializeAsValue.
        /// </summary>
        [XmlIgnore]
        [JsonProperty("value")]
        public object JsonValue
        {
            get { return eValueTypeJsonSerializer.Serialize(this.Type, this.Value); }
        }

        /// <summary>
        /// This has an XML attribute name but no JsonProperty name.
        /// </summary>
        [XmlAttribute("type")]
        public eValueType Type
        {
            get
            {
                return m_vType;
            }
            set
            {
                m_vType = value;
            }
        }
    }
}
