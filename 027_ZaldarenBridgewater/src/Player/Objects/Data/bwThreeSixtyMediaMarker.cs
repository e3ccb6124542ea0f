using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Zaldaren.Bridgewater.Player.Objects.Data
{
    /// <summary>
    /// A marker of a 360° image, kept as the JSON its authoring model wrote and given to the player
    /// as that JSON unchanged.
    /// </summary>
    [JsonConverter(typeof(bwThreeSixtyMediaMarkerJsonConverter))]
    public sealed class bwThreeSixtyMediaMarker : bwInfiniteLifetimeMarshalByRefObject
    {
        public bwThreeSixtyMediaMarker(string json)
        {
            Json = json;
        }

        public string Json { get; }

        private sealed class bwThreeSixtyMediaMarkerJsonConverter : JsonConverter
        {
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                writer.WriteRawValue(((bwThreeSixtyMediaMarker)value).Json);
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                return new bwThreeSixtyMediaMarker(JToken.Load(reader).ToString(Formatting.None));
            }

            public override bool CanConvert(Type objectType)
            {
                return objectType == typeof(bwThreeSixtyMediaMarker);
            }
        }
    }
}
