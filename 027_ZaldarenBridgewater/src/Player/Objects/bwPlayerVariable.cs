using System.Globalization;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Objects
{
    public sealed class bwPlayerVariable : bwInfiniteLifetimeMarshalByRefObject
    {
        public const string XML_NODE_NAME = "playervar";

        /// <summary>
        /// Set at construction, or read back from the type attribute through <see cref="Type"/>.
        /// </summary>
        private eVarType m_eType;

        public bwPlayerVariable()
        {
        }

        /// <summary>
        /// Initializes the playervariable with a name, type, and value.
        /// </summary>
        /// <param name="strValue"></param>
        /// <param name="strName"></param>
        /// <param name="eType"></param>
        public bwPlayerVariable(string strName, eVarType eType, string strValue)
        {
            Name = strName;
            m_eType = eType;
            Value = strValue;
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        [XmlAttribute("name")]
        public string Name { get; set; } = "";

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>The type.</value>
        [XmlAttribute("type")]
        [JsonIgnore]
        public eVarType Type
        {
            get { return m_eType; }
            set { m_eType = value; }
        }
        
        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
        [XmlAttribute("value")]
        [JsonIgnore]
        public string Value { get; set; } = "";

        /// <summary>
        /// Serializaitons as value.
        /// </summary>
        /// <value>The value of as.</value>
        [JsonProperty(PropertyName = "value")]
        public object JsonValue => SerializeAsValue();

        /// <summary>
        /// Serializes to a indepenent type value.
        /// </summary>
        public object SerializeAsValue()
        {
            switch (m_eType)
            {
                case eVarType.num:
                    // A number value becomes an int if it parses as one, else a float, else the
                    // raw string. Parsing uses the invariant culture, so the decimal separator
                    // is always a dot.
                    if (int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var intyValue))
                        return intyValue;
                    if (float.TryParse(Value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out var floatieValue))
                        return floatieValue;
                    break;
                case eVarType.boolean:
                    // Boolean values are true only for "true" in any case; any other text is
                    // false. A null Value throws here.
                    return Value.ToLowerInvariant() == "true";
            }
            return Value;
        }
    }
}
