using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Serialization.Json.Converters
{
    /// <summary>
    /// Writes a list of keyed items as one JSON object with a property per item, named by the
    /// item's key; a later item with the same key replaces the earlier one's value in the reader.
    /// </summary>
    internal sealed class KeyedCollectionJsonConverter<T> : JsonConverter where T : IKeyedCollectionItem
    {
        public override bool CanConvert(Type objectType) => typeof(IEnumerable<T>).IsAssignableFrom(objectType);

        public override bool CanRead => false;

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (value is not IEnumerable<T> items)
            {
                writer.WriteNull();
                return;
            }

            writer.WriteStartObject();
            foreach (var item in items)
            {
                writer.WritePropertyName(item.Key);
                serializer.Serialize(writer, item);
            }

            writer.WriteEndObject();
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) =>
            throw new NotSupportedException();
    }
}
