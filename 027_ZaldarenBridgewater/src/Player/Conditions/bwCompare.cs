/*
 * Holds one comparison between two typed operands, A and B, joined by an operator, for use in a
 * condition tree. Each operand is stored as a raw string plus an eValueType. XML writes those
 * strings directly as attributes, while JSON skips them and instead reads the computed JsonValueA
 * and JsonValueB getters, which turn each string into a typed value through
 * eValueTypeJsonSerializer. Operand B can also carry a localized text reference that takes the
 * place of its string in JSON. Equals and GetHashCode cover every field, so groups can match
 * compares by content.
 */
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Zaldaren.Bridgewater.Player.Conditions
{
    /// <summary>
    /// Compare two values
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible")]
    [SuppressMessage("Microsoft.Usage", "CA2235:MarkAllNonSerializableFields")]
    public sealed class bwCompare : bwConditionStatement
    {
        public const string XML_NODE_NAME = "compare";

        /// <summary>
        /// Left at the enum's zero value when the parameterless constructor used by XML
        /// deserialization runs.
        /// </summary>
        private eCompareOp m_oCompareOp;
        /// <summary>
        /// Operands start as empty strings typed str, so an unset compare holds two empty text
        /// values rather than nulls.
        /// </summary>
        private string m_strValueA = "";
        private eValueType m_typeA = eValueType.str;
        private string m_strValueB = "";
        private eValueType m_typeB = eValueType.str;

        public bwCompare()
            : base()
        {
        }

        public bwCompare(eCompareOp oOperator, string strValueA, eValueType typeA, string strValueB, eValueType typeB)
            : base()
        {
            m_oCompareOp = oOperator;
            m_strValueA = strValueA;
            m_typeA = typeA;
            m_strValueB = strValueB;
            m_typeB = typeB;
        }

        /// <summary>
        /// The comparison operator.
        /// </summary>
        [XmlAttribute("operator")]
        public eCompareOp Operator
        {
            get
            {
                return m_oCompareOp;
            }
            set
            {
                m_oCompareOp = value;
            }
        }

        /// <summary>
        /// This is a plain method, so neither serializer picks it up. It passes the operand through
        /// Serialize, not the SerializeForJson call that JsonValueA uses.
        /// </summary>
        public object SerializeAsValueA()
        {
            return eValueTypeJsonSerializer.Serialize(TypeA, this.ValueA);
        }

        /// <summary>
        /// The value to compare
        /// </summary>
        [XmlAttribute("valuea")]
        [JsonIgnore]
        public string ValueA
        {
            get
            {
                return m_strValueA;
            }
            set
            {
                m_strValueA = value;
            }
        }

        /// <summary>
        /// Getter-only and ignored by XML, it exists so that JSON writes the typed form of ValueA
        /// under valuea, passed through the high-precision dynamic converter.
        /// </summary>
        [XmlIgnore]
        [JsonProperty("valuea")]
        [JsonConverter(typeof(HighPrecisionJsonDynamicValueConverter))]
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

        public object SerializeAsValueB()
        {
            return eValueTypeJsonSerializer.Serialize(TypeB, this.ValueB);
        }

        /// <summary>
        /// The value to compare
        /// </summary>
        [XmlAttribute("valueb")]
        [JsonIgnore]
        public string ValueB
        {
            get
            {
                return m_strValueB;
            }
            set
            {
                m_strValueB = value;
            }
        }

        /// <summary>
        /// Both serializers ignore this as its own member. It reaches JSON only through JsonValueB,
        /// and only when TypeB is stringL10nRef.
        /// </summary>
        [XmlIgnore]
        [JsonIgnore]
        public bwLanguageTextReference ValueBTextRef { get; set; }

        [XmlIgnore]
        [JsonProperty("valueb")]
        [JsonConverter(typeof(HighPrecisionJsonDynamicValueConverter))]
        public object JsonValueB
        {
            get
            {
                // For a localized text reference, the reference object itself becomes the JSON
                // value, and the ValueB string is not written.
                if (TypeB == eValueType.stringL10nRef)
                {
                    return JToken.FromObject(ValueBTextRef);
                }
                else
                {
                    return eValueTypeJsonSerializer.SerializeForJson(TypeB, ValueB);
                }
            }
           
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

        public override bool Equals(object obj)
        {
            var example = obj as bwCompare;
            // ValueBTextRef takes part too, so two compares with equal strings but different text
            // references are unequal.
            return example != null
                   && ValueA == example.ValueA
                   && TypeA == example.TypeA
                   && ValueB == example.ValueB
                   && TypeB == example.TypeB
                   && Operator == example.Operator
                   && ValueBTextRef == example.ValueBTextRef;
        }

        public override int GetHashCode()
        {
            // XOR-combines the same six members that Equals checks; a missing text reference
            // contributes 0.
            return ValueA.GetHashCode() ^ TypeA.GetHashCode() ^ ValueB.GetHashCode() ^ TypeB.GetHashCode() ^ Operator.GetHashCode() ^ (ValueBTextRef != null ? ValueBTextRef.GetHashCode() : 0);
        }

    }
}
