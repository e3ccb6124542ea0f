/*
 * A translatable string keyed by id whose content lives in an ILanguageStringValue; the string
 * constructor builds that value through LanguageStringValueHelper.FromValueString. Value is marked
 * as the XML value attribute and JsonValue as the JSON "value" property.
 */
using Newtonsoft.Json;
using Zaldaren.Bridgewater.Player.Objects;
using System.Xml.Serialization;
using Zaldaren.Bridgewater.Player.Objects.VarText.LanguageStrings;
using Zaldaren.Bridgewater.Player.Objects.Data;

namespace Zaldaren.Bridgewater.Common
{
    public sealed class bwLanguageString : bwInfiniteLifetimeMarshalByRefObject
    {
        public const string XML_NODE_NAME = "string";

        public bwLanguageString() {}

        public bwLanguageString(string id, string value = null, TextType type = TextType.vartext)
            : this(id, LanguageStringValueHelper.FromValueString(value), type)
        {
        }

        public bwLanguageString(string id, ILanguageStringValue languageStringValue, TextType type = TextType.vartext)
        {
            Id = id;
            LanguageValue = languageStringValue;
            Type = type;
        }

        /// <summary>
        /// Both are read-only views of LanguageValue and are null when it is null, so content
        /// changes must go through LanguageValue or the constructors.
        /// </summary>
        [XmlAttribute("value")]
        [JsonIgnore]
        public string Value => LanguageValue?.Value;

        [XmlIgnore]
        [JsonProperty(PropertyName = "value")]
        public object JsonValue => LanguageValue?.JsonValue;

        [XmlAttribute("type")]
        public TextType Type { get; set; }

        [XmlAttribute("id")]
        public string Id { get; set; } = string.Empty;

        /// <summary>
        /// Starts as the helper's Empty value rather than null.
        /// </summary>
        [XmlIgnore]
        [JsonIgnore]
        public ILanguageStringValue LanguageValue { get; set; } = LanguageStringValueHelper.Empty;
    }

}
