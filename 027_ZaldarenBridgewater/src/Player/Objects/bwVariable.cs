/*
 * A named, typed variable with a resume flag, stored in XML as the name, type, value and resume
 * attributes. For JSON the string value is hidden, and JsonValue is written instead.
 * SerializeAsValue converts it into a bool, a number, a text reference token or the raw string.
 * The same file adds extension methods that map a boolean, string or number back to an eValueType
 * and to its string form.
 */
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Globalization;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Objects
{
    public sealed class bwVariable : bwInfiniteLifetimeMarshalByRefObject
    {
        public const string XML_NODE_NAME = "variable";

        public bwVariable()
        {

        }

        /// <summary>A variable with no value yet; its value is set afterwards.</summary>
        public bwVariable(string strName, eVarType eType) : this(strName, eType, (string)null)
        {
        }

        /// <summary>
        /// Resume defaults to true. The null passed by the two-argument constructor needs its
        /// string cast, because a bare null would match both this overload and the text reference
        /// overload.
        /// </summary>
        public bwVariable(string strName, eVarType eType, string strValue, bool bResume = true)
        {
            m_strName = strName;
            m_eType = eType;
            m_strValue = strValue;
            m_bResume = bResume;
        }

        /// <summary>
        /// This overload leaves the string value at its empty default, and SerializeAsValue reads
        /// ValueTextRef only when Type is stringL10nRef.
        /// </summary>
        public bwVariable(string strName, eVarType eType, bwLanguageTextReference valueTextRef, bool bResume = true)
        {
            m_strName = strName;
            m_eType = eType;
            ValueTextRef = valueTextRef;
            m_bResume = bResume;
        }

        [XmlAttribute("name")]
        public string Name
        {
            get { return m_strName; }
            set { m_strName = value; }
        }

        [XmlAttribute("type")]
        public eVarType Type
        {
            get { return m_eType; }
            set { m_eType = value; }
        }

        public object SerializeAsValue()
        {
            switch (Type)
            {
                case eVarType.boolean:
                    // The comparison ignores case, so TRUE and True give true, and any other text
                    // gives false.
                    return Value.ToLower() == "true";

                case eVarType.num:
                    // Whole numbers stay ints. Otherwise an invariant-culture float parse that
                    // allows thousands separators is tried, so 1,000.5 becomes 1000.5f. Text that
                    // parses as neither falls through and is returned as the string.
                    if (int.TryParse(Value, out var intValue))
                    {
                        return intValue;
                    }

                    if (float.TryParse(Value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out var floatValue))
                    {
                        return floatValue;
                    }
                    break;

                case eVarType.stringL10nRef:
                    return JToken.FromObject(ValueTextRef);
            }
            return Value;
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

        [JsonProperty(PropertyName = "value")]
        public object JsonValue => SerializeAsValue();

        [XmlAttribute("resume")]
        public bool Resume
        {
            get { return m_bResume; }
            set { m_bResume = value; }
        }

        eVarType m_eType;
        string m_strName = "";
        string m_strValue = "";
        bool m_bResume = true;
    }

    public static class eValueTypeExtensions
    {
        /// <summary>
        /// Only bool, string, int, uint and float are recognized, and any other type, including
        /// double or null, throws ArgumentException.
        /// </summary>
        public static eValueType GetValueType(this object value)
        {
            switch (value)
            {
                case bool _:
                    return eValueType.boolean;
                case string _:
                    return eValueType.str;
                case int _:
                case uint _:
                case float _:
                    return eValueType.num;
                default:
                    throw new ArgumentException($"Unexpected value type: {value?.GetType()}");
            }
        }

        /// <summary>
        /// Accepts the same five types as GetValueType and formats booleans and numbers through
        /// their GetBooleanString and GetNumberString extensions.
        /// </summary>
        public static string GetValueString(this object value)
        {
            switch (value)
            {
                case bool boolValue:
                    return boolValue.GetBooleanString();
                case string strValue:
                    return strValue;
                case int intValue:
                    return intValue.GetNumberString();
                case uint uintValue:
                    return uintValue.GetNumberString();
                case float floatValue:
                    return floatValue.GetNumberString();
                default:
                    throw new ArgumentException($"Unexpected value type: {value?.GetType()}");
            }
        }
    }
}
