/*
 * Writes enum values to JSON as the string GetEnumValueString returns for them; this converter is
 * for serialization only.
 */
using Newtonsoft.Json;
using System;

namespace Zaldaren.Bridgewater.Serialization.Json.Converters
{
  /// <summary>
  /// A custom <see cref="JsonConverter"/> to serialize/deserialize enum types
  /// based on their attribute.
  /// </summary>
  internal sealed class XmlEnumAttributeJsonConverter : JsonConverter
  {
    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
      var t = value.GetType();
      writer.WriteValue(t.GetEnumValueString(value));
    }

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
      // Reading always throws, so any deserialization of a type handled by this converter fails.
      throw new NotSupportedException("Reading enum values is not supported.");
    }

    public override bool CanConvert(Type objectType)
    {
      // Only enum types are claimed, so WriteJson always receives an enum value.
      return objectType.IsEnum;
    }
  }
}
