/*
 * Condition statement relating two typed targets, A and B. Each is stored as a raw string plus an
 * eValueType, in the same layout as bwCompare but without an operator. XML carries the strings as
 * the targeta and targetb attributes. JSON ignores them and instead writes the computed JsonValueA
 * and JsonValueB under the same names, typed through eValueTypeJsonSerializer.
 */
using System.Xml.Serialization;
using Zaldaren.Bridgewater.Player.Objects;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Conditions
{
    public sealed class bwIsDescendant : bwConditionStatement
    {
        public const string XML_NODE_NAME = "isdescendant";

        /// <summary>
        /// Both targets default to empty strings typed str rather than null.
        /// </summary>
        private string m_strTargetA = "";
        private eValueType m_typeA = eValueType.str;
        private string m_strTargetB = "";
        private eValueType m_typeB = eValueType.str;

        public bwIsDescendant()
            : base()
        {
        }

        public bwIsDescendant(string strValueA, eValueType typeA, string strValueB, eValueType typeB)
            : base()
        {
            m_strTargetA = strValueA;
            m_typeA = typeA;
            m_strTargetB = strValueB;
            m_typeB = typeB;
        }

        /// <summary>
        /// This is a method, so neither serializer picks it up. It uses Serialize, not the
        /// SerializeForJson call behind JsonValueA.
        /// </summary>
        public object SerializeAsValueA()
        {
            return eValueTypeJsonSerializer.Serialize(TypeA, this.ValueA);
        }

        /// <summary>
        /// The value to compare
        /// </summary>
        [JsonIgnore]
        [XmlAttribute("targeta")]
        public string ValueA
        {
            get
            {
                return m_strTargetA;
            }
            set
            {
                m_strTargetA = value;
            }
        }

        /// <summary>
        /// Getter-only and ignored by XML, this is the JSON form of ValueA. It uses
        /// JsonDynamicValueConverter, not the high-precision converter that bwCompare uses in the
        /// same role.
        /// </summary>
        [XmlIgnore]
        [JsonProperty("targeta")]
        [JsonConverter(typeof(Serialization.Json.Converters.JsonDynamicValueConverter))]
        public object JsonValueA
        {
            get { return eValueTypeJsonSerializer.SerializeForJson(TypeA, ValueA); }
        }

        /// <summary>
        /// The type of the value to compare
        /// </summary>
        [XmlAttribute("typea")]
        [JsonProperty("typea")]
        public eValueType TypeA
        {
            get
            {
                return m_typeA;
            }
            set
            {
                m_typeA = value;
            }
        }

        /// <summary>
        /// Same as SerializeAsValueA, applied to target B and its type.
        /// </summary>
        public object SerializeAsValueB()
        {
            return eValueTypeJsonSerializer.Serialize(TypeB, this.ValueB);
        }

        /// <summary>
        /// The value to compare
        /// </summary>
        [JsonIgnore]
        [XmlAttribute("targetb")]
        public string ValueB
        {
            get
            {
                return m_strTargetB;
            }
            set
            {
                m_strTargetB = value;
            }
        }

        [XmlIgnore]
        [JsonProperty("targetb")]
        [JsonConverter(typeof(Serialization.Json.Converters.JsonDynamicValueConverter))]
        public object JsonValueB
        {
            // Mirrors JsonValueA for target B, with no localized text reference case like the one
            // in bwCompare.
            get { return eValueTypeJsonSerializer.SerializeForJson(TypeB, ValueB); }
        }

        /// <summary>
        /// The type of the value to compare
        /// </summary>
        [XmlAttribute("typeb")]
        [JsonProperty("typeb")]
        public eValueType TypeB
        {
            get
            {
                return m_typeB;
            }
            set
            {
                m_typeB = value;
            }
        }
    }
}
