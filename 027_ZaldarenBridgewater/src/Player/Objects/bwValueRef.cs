/*
 * A typed value reference made of a type plus either a string value or, for stringL10nRef, a
 * language text reference. XML carries only the type and the string value. JSON carries a computed
 * value, built by eValueTypeJsonSerializer or from the text reference. Equality compares all three
 * parts.
 */
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Objects
{
    public sealed class bwValueRef : bwInfiniteLifetimeMarshalByRefObject
    {
        public bwValueRef()
        {

        }

        public bwValueRef(eValueType vtType, string strValue)
        {
            m_vtType = vtType;
            m_strValue = strValue;
        }

        public bwValueRef(eValueType vtType, bwLanguageTextReference valueTextRef)
        {
            m_vtType = vtType;
            ValueTextRef = valueTextRef;
        }

        [XmlAttribute("type")]
        public eValueType Type
        {
            get { return m_vtType; }
            set { m_vtType = value; }
        }

        [XmlIgnore]
        [JsonIgnore]
        public bwLanguageTextReference ValueTextRef { get; set; }

        [XmlAttribute("value")]
        [JsonIgnore]
        public string Value
        {
            get { return m_strValue; }
            set { m_strValue = value; }
        }

        /// <summary>
        /// For a var type with Value score this yields #score, while SerializeAsValue returns plain
        /// score because it skips the property and variable formatting.
        /// </summary>
        [XmlIgnore]
        [JsonProperty(PropertyName = "value")]
        [JsonConverter(typeof(JsonDynamicValueConverter))]
        public object JsonValue => Type == eValueType.stringL10nRef
            ? JToken.FromObject(ValueTextRef)
            : eValueTypeJsonSerializer.SerializeForJson(Type, Value);

        public object SerializeAsValue()
        {
            return eValueTypeJsonSerializer.Serialize(Type, Value);
        }

        public override bool Equals(object obj)
        {
            var other = obj as bwValueRef;

            return other != null &&
                (Value == other.Value) &&
                (Type == other.Type) &&
                (ValueTextRef == other.ValueTextRef);
        }

        public override int GetHashCode()
        {
            int hashCode = Value.GetHashCode() ^ Type.GetHashCode();
            int? textHash = ValueTextRef?.GetHashCode();
            return textHash == null ? 0 : hashCode ^ textHash.Value;
        }

        public static bool operator ==(bwValueRef left, bwValueRef right)
        {
            // Casting to object keeps this operator from calling itself. If exactly one side is
            // null the XOR is true and the result is false, both null gives true, and otherwise
            // Equals decides.
            return !(((object)left == null) ^ ((object)right == null)) && ((object)left == null || left.Equals(right));
        }

        public static bool operator !=(bwValueRef left, bwValueRef right)
        {
            return !(left == right);
        }

        /// <summary>
        /// With the parameterless constructor these defaults give an empty string of type str.
        /// </summary>
        string m_strValue = "";
        eValueType m_vtType = eValueType.str;
    }
}
