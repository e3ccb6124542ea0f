/*
 * Gradient stop whose offset is written as a percentage string through a nested converter.
 */
using System.Globalization;
using Zaldaren.Bridgewater.Player.Objects.Data.Commands;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Serialization.Json.Filters
{
    internal sealed class ReflectionFillStop : GradientFillStop
    {
        [JsonProperty(PropertyName = "offset")]
        [JsonConverter(typeof(ReflectionFillStopJsonConverter))]
        public override int Stop { get; set; }
    
        #region Nested types

        private sealed class ReflectionFillStopJsonConverter : JsonConverter<int>
        {
            /// <summary>
            /// Passes the stop, 100 and 3 to ComputePercentageOf and appends "%". Invariant culture
            /// keeps the decimal separator a dot whatever the machine locale.
            /// </summary>
            public override void WriteJson(JsonWriter writer, int value, JsonSerializer serializer)
            {
                serializer.Serialize(writer,
                    $"{SerializationMathHelpers.ComputePercentageOf(value, 100d, 3).ToString(CultureInfo.InvariantCulture)}%");
            }

            public override int ReadJson(JsonReader reader, System.Type objectType,
                                         int existingValue, bool hasExistingValue,
                                         JsonSerializer serializer)
            {
                throw new System.NotImplementedException();
            }
        }

        #endregion
    }
}
