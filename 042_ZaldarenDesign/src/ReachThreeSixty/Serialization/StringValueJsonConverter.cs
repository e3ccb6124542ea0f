using System;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;

namespace Zaldaren.Design.ReachThreeSixty.Serialization
{
    /// <summary>
    /// Writes a Reach 360 enum member as its <see cref="StringValueAttribute" /> text and reads that
    /// text back; a text no member names reads as the enum's default (Unknown).
    /// </summary>
    public sealed class StringValueJsonConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType) => objectType.IsEnum;

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            var field = value.GetType().GetField(value.ToString());
            writer.WriteValue(field?.GetCustomAttribute<StringValueAttribute>()?.Value ?? value.ToString());
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var type = Nullable.GetUnderlyingType(objectType) ?? objectType;
            if (reader.TokenType == JsonToken.Null)
            {
                return type == objectType ? Activator.CreateInstance(type) : null;
            }

            var text = reader.Value?.ToString();
            var field = type.GetFields(BindingFlags.Public | BindingFlags.Static).FirstOrDefault(member =>
                member.GetCustomAttribute<StringValueAttribute>() is { } attribute
                && string.Equals(attribute.Value, text, attribute.IgnoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal));
            return field != null ? field.GetValue(null) : Activator.CreateInstance(type);
        }
    }
}
