using System;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Serialization.Json.Converters
{
    /// <summary>
    /// Writes every string value HTML-escaped (&lt;, &gt;, &amp;, quotes as \u escapes), whatever
    /// escaping the writer itself is set to, so JSON embedded in a script cannot close it.
    /// </summary>
    public sealed class StringEscapeJsonConverter : JsonConverter
    {
        public override bool CanRead => false;

        public override bool CanConvert(Type objectType) => objectType == typeof(string);

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (value == null)
                writer.WriteNull();
            else
                writer.WriteRawValue(JsonConvert.ToString((string)value, '"', StringEscapeHandling.EscapeHtml));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            => throw new NotSupportedException();
    }
}
