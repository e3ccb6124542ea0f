using System.Xml.Serialization;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Vector
{
    /// <summary>
    /// A published font: its name and id, and for HTML5 its WOFF data and how bold and italic
    /// are made.
    /// </summary>
    public sealed class bwVectorFont : bwInfiniteLifetimeMarshalByRefObject
    {
        public const string XML_NODE_NAME = "font";

        /// <summary>
        /// Required for the xml serializer.
        /// </summary>
        public bwVectorFont()
        {
        }

        public bwVectorFont(string fontName, string id)
        {
            FontName = fontName;
            Id = id;
        }

        [XmlAttribute("id")]
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        [XmlAttribute("name")]
        [JsonProperty(PropertyName = "name")]
        public string FontName { get; set; }

        [XmlIgnore]
        [JsonIgnore]
        public string Html5Name => Html5FontHelper.AnnotateHtml5FontName(FontName);

        [XmlIgnore]
        [JsonIgnore]
        public string WoffFileData { get; set; }

        [XmlIgnore]
        [JsonIgnore]
        public bool SimulateBold { get; set; }

        [XmlIgnore]
        [JsonIgnore]
        public bool SimulateItalic { get; set; }

        [XmlIgnore]
        [JsonIgnore]
        public bool IsBoldVariant { get; set; }

        [XmlIgnore]
        [JsonIgnore]
        public bool IsItalicVariant { get; set; }
    }
}
