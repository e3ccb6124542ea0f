using System;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Serialization.Json.Converters
{
    /// <summary>
    /// Writes an alpha percentage held in an int (0 to 100) as a CSS opacity (0 to 1).
    /// </summary>
    internal sealed class IntAlphaPropertyConverter : JsonConverter<int>
    {
        public override void WriteJson(JsonWriter writer, int value, JsonSerializer serializer) =>
            NumericValueConverter.WriteNumber(writer, value / 100d, NumericValueConverterBehavior.Default);

        public override int ReadJson(JsonReader reader, Type objectType, int existingValue, bool hasExistingValue, JsonSerializer serializer) =>
            throw new NotSupportedException();
    }
}
