using System.Xml.Serialization;
using Newtonsoft.Json;
using Zaldaren.Bridgewater.Player.Accessibility;

namespace Zaldaren.Bridgewater.Player.Objects.Data
{
    /// <summary>
    /// Data record for a piece of text on a stage object: its id, the link it was made for and
    /// its vector text or variable text.
    /// </summary>
    public sealed class bwTextData : bwInfiniteLifetimeMarshalByRefObject, bwIAccessibilityData
    {
        public const string XML_NODE_NAME = "textdata";

        /// <summary>
        /// Required for the xml serializer.
        /// </summary>
        public bwTextData()
        {
        }

        public bwTextData(string textId, string linkId, string translationUnitId)
        {
            Id = textId;
            LinkId = linkId;
            TranslationUnitId = translationUnitId;
        }

        [XmlAttribute("id")]
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        /// <summary>
        /// The link the text was added for; shapes look text up by it.
        /// </summary>
        [XmlIgnore]
        [JsonIgnore]
        public string LinkId { get; set; }

        [XmlAttribute("tuid")]
        [JsonProperty(PropertyName = "tuid", NullValueHandling = NullValueHandling.Ignore)]
        public string TranslationUnitId { get; set; }

        [XmlAttribute("alttext")]
        [JsonIgnore]
        public string AltText { get; set; }

        [XmlIgnore]
        [JsonProperty(PropertyName = "altText")]
        public string JsonAltText => JsonUtils.EncodeVarText(AltText);

        [XmlAttribute("lmstext")]
        [JsonProperty(PropertyName = "lmstext")]
        public string LMSText { get; set; }

        /// <summary>
        /// The reference of the variable text this shows; null for plain text.
        /// </summary>
        [XmlAttribute("vartext")]
        [JsonProperty(PropertyName = "vartext", NullValueHandling = NullValueHandling.Ignore)]
        public string VarTextRef { get; set; }

        [XmlElement("vectortext")]
        [JsonProperty(PropertyName = "vectortext", NullValueHandling = NullValueHandling.Ignore)]
        public bwVectorData VectorText { get; set; }
    }
}
