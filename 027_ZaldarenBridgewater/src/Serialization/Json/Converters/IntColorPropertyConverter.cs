using System;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Serialization.Json.Converters
{
    /// <summary>
    /// Writes an RGB color held in an int (0xRRGGBB) as a CSS color, such as "#3366CC".
    /// </summary>
    internal sealed class IntColorPropertyConverter : JsonConverter<int>
    {
        public override void WriteJson(JsonWriter writer, int value, JsonSerializer serializer) =>
            writer.WriteValue($"#{value & 0xFFFFFF:X6}");

        public override int ReadJson(JsonReader reader, Type objectType, int existingValue, bool hasExistingValue, JsonSerializer serializer) =>
            throw new NotSupportedException();
    }
}
