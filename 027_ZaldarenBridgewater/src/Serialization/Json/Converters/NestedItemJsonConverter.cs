using System;
using System.Collections;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Zaldaren.Bridgewater.Serialization.Json.Converters
{
    /// <summary>
    /// Writes a wrapper object (an INestedItemParent) as its nested item alone (for example a string list as the bare
    /// list), with the converter the contract resolver gives the property the parent names.
    /// </summary>
    internal sealed class NestedItemJsonConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType) => true;

        public override bool CanRead => false;

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (value is not INestedItemParent parent)
            {
                serializer.Serialize(writer, value);
                return;
            }

            var nestedItem = parent.NestedItem;
            var contract = serializer.ContractResolver.ResolveContract(value.GetType()) as JsonObjectContract;
            var property = contract?.Properties.GetClosestMatchProperty(parent.NestedItemPropertyName);
            var converter = property?.Converter;

            if (nestedItem != null && converter != null && converter.CanWrite)
            {
                converter.WriteJson(writer, nestedItem, serializer);
            }
            else if (nestedItem is IEnumerable items && property?.ItemConverter is { CanWrite: true } itemConverter)
            {
                // A list's items go through the item converter the property names (e.g. the one
                // that writes each action's kind field).
                writer.WriteStartArray();
                foreach (var item in items)
                {
                    itemConverter.WriteJson(writer, item, serializer);
                }
                writer.WriteEndArray();
            }
            else
            {
                serializer.Serialize(writer, nestedItem);
            }
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) =>
            throw new NotSupportedException();
    }
}
