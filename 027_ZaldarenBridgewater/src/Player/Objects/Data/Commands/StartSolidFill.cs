/*
 * A solid fill of one color and alpha. JSON writes them as fill and fill-opacity through int
 * converters, and XML also writes a hex color string. ToString gives "A" plus the color at width 4
 * and the alpha at width 2.
 */
using System.Xml.Serialization;
using Zaldaren.Bridgewater.Serialization.Json;
using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Objects.Data.Commands
{
    public class StartSolidFill : VectorCommand, IJsonStartFillCommand
    {
        private const string CommandId = "A";

        [XmlAttribute("colorInt")]
        [JsonProperty("fill")]
        [JsonConverter(typeof(IntColorPropertyConverter))]
        public int Color { get; set; }

        [XmlAttribute("color")]
        [JsonIgnore]
        public string ColorString
        {
            get { return $"0x{Color:X6}"; }
            // The setter discards input, so this attribute never sets Color.
            set { }
        }

        [XmlAttribute("alpha")]
        [JsonProperty("fill-opacity")]
        [JsonConverter(typeof(IntAlphaPropertyConverter))]
        public int Alpha { get; set; }

        public override string ToString()
        {
            return CommandId + UBase10toN(Color, 4) + UBase10toN(Alpha, 2);
        }
    }
}
