/*
 * Represents one gradient stop: position, color and alpha as integers. In XML these are
 * attributes, with the color also given as a hex string. JSON is opt-in, so only offset,
 * stop-color and stop-opacity appear, each through a converter. StartGradientFill creates these
 * through AddStop and encodes them in its own string.
 */
using System;
using System.Globalization;
using System.Xml.Serialization;
using Zaldaren.Bridgewater.Serialization;
using Zaldaren.Bridgewater.Serialization.Json;
using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Objects.Data.Commands
{
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    [JsonNodeType(NodeType = NodeType.GradientStop)]
    public class GradientFillStop : bwInfiniteLifetimeMarshalByRefObject, IJsonCommand
    {
        private sealed class GradientFillStopJsonConverter : JsonConverter<int>
        {
            public override void WriteJson(JsonWriter writer, int value, JsonSerializer serializer)
            {
                // The stop value goes through ComputePercentageOf255 with 3 as the second
                // argument. The result is printed with the invariant culture and given a "%"
                // suffix.
                serializer.Serialize(writer,
                    SerializationMathHelpers.ComputePercentageOf255(value, 3).ToString(
                        CultureInfo.InvariantCulture) + "%");
            }

            public override int ReadJson(JsonReader reader, Type objectType, int existingValue, bool hasExistingValue,
                JsonSerializer serializer)
            {
                // Write-only, like the other converters used here.
                throw new NotSupportedException();
            }
        }

        [XmlAttribute("stop")]
        [JsonProperty("offset")]
        [JsonConverter(typeof(GradientFillStopJsonConverter))]
        public virtual int Stop { get; set; }

        [XmlAttribute("colorInt")]
        [JsonProperty("stop-color")]
        [JsonConverter(typeof(IntColorPropertyConverter))]
        public int Color { get; set; }

        [XmlAttribute("color")]
        public string ColorString
        {
            // A hex string for XML only; the setter discards input.
            get { return $"0x{Color:X6}"; }
            set { }
        }

        [XmlAttribute("alpha")]
        [JsonProperty("stop-opacity")]
        [JsonConverter(typeof(IntAlphaPropertyConverter))]
        public int Alpha { get; set; }
    }
}
