/*
 * Holds a stroke style and writes it three ways: XML attributes, JSON attributes named after SVG
 * stroke properties, and a compact string from ToString. For JSON, color and alpha go through int
 * converters and cap and join are written as enum names. The hex color string and the scale mode
 * stay out of JSON.
 */
using System.Xml.Serialization;
using Zaldaren.Bridgewater.Serialization.Json;
using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Zaldaren.Bridgewater.Player.Objects.Data.Commands
{
    public class SetLineStyle : VectorCommand, IJsonStrokeWidthProvider
    {
        private const string CommandId = "N";

        [XmlAttribute("lineWidth")]
        [JsonProperty("stroke-width")]
        public int LineWidth { get; set; }

        [XmlAttribute("colorInt")]
        [JsonProperty("stroke")]
        [JsonConverter(typeof(IntColorPropertyConverter))]
        public int Color { get; set; }

        [XmlAttribute("color")]
        [JsonIgnore]
        public string ColorString
        {
            get { return $"0x{Color:X6}"; }
            set { }
        }

        [XmlAttribute("alpha")]
        [JsonProperty("stroke-opacity")]
        [JsonConverter(typeof(IntAlphaPropertyConverter))]
        public int Alpha { get; set; }

        [XmlAttribute("cap")]
        [JsonProperty("stroke-linecap")]
        [JsonConverter(typeof(StringEnumConverter))]
        public eLineCapType CapType { get; set; }

        [XmlAttribute("join")]
        [JsonProperty("stroke-linejoin")]
        [JsonConverter(typeof(StringEnumConverter))]
        public eLineJoinType JoinType { get; set; }

        [XmlAttribute("scaleMode")]
        [JsonIgnore]
        public eLineScaleMode ScaleMode { get; set; }

        /// <summary>
        /// Keeps the colorInt attribute out of XmlSerializer output, leaving the hex "color"
        /// attribute.
        /// </summary>
        public bool ShouldSerializeColor()
        {
            return false;
        }

        /// <summary>
        /// Supplies the raw LineWidth as the stroke width for IJsonStrokeWidthProvider.
        /// </summary>
        public int GetStrokeWidth()
        {
            return LineWidth;
        }

        public override string ToString()
        {
            // Order: id, width at 2, color at 4, alpha at 2, cap OR join at 1, scale mode at 1.
            return CommandId +
                   UBase10toN(LineWidth, 2) +
                   UBase10toN(Color, 4) +
                   UBase10toN(Alpha, 2) +
                   UBase10toN(((int)CapType | (int)JoinType),1) +
                   UBase10toN((int)ScaleMode, 1);
        }
    }
}
