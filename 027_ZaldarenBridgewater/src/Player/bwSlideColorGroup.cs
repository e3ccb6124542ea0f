using System.Collections.Generic;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player
{
    /// <summary>
    /// A named group of the player's slide colours (for example "window" or "tabs"), each colour
    /// an id and its CSS value.
    /// </summary>
    public sealed class bwSlideColorGroup : bwInfiniteLifetimeMarshalByRefObject
    {
        public const string XML_NODE_NAME = "colorgroup";

        [XmlAttribute("id")]
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        [XmlElement(bwSlideColor.XML_NODE_NAME)]
        [JsonProperty(PropertyName = "colors")]
        public List<bwSlideColor> ColorList { get; set; } = new List<bwSlideColor>();

        [XmlIgnore]
        [JsonIgnore]
        public IEnumerable<bwSlideColor> Colors
        {
            get => ColorList;
            set => ColorList = new List<bwSlideColor>(value ?? new bwSlideColor[0]);
        }
    }

    public sealed class bwSlideColor : bwInfiniteLifetimeMarshalByRefObject
    {
        public const string XML_NODE_NAME = "color";

        [XmlAttribute("id")]
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        [XmlAttribute("value")]
        [JsonProperty(PropertyName = "value")]
        public string Value { get; set; }
    }
}
