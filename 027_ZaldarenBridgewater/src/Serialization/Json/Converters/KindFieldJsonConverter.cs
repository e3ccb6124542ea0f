using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Zaldaren.Bridgewater.Serialization.Json.Converters
{
    /// <summary>
    /// Writes an object of a property that can hold several types with a leading "kind" field
    /// naming its type, as the property's XML element names do (for example "kind":"color_group").
    /// The exact type is looked up first, then a base type it derives from.
    /// </summary>
    internal sealed class KindFieldJsonConverter : JsonConverter, IJsonObjectConverter
    {
        private const string KindFieldName = "kind";

        private readonly Dictionary<Type, string> kindFieldNamesByType;

        public KindFieldJsonConverter(Dictionary<Type, string> kindFieldNamesByType)
        {
            this.kindFieldNamesByType = kindFieldNamesByType;
        }

        public override bool CanConvert(Type objectType) => true;

        public override bool CanRead => false;

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (value == null)
            {
                writer.WriteNull();
                return;
            }

            CreateObject(value, serializer).WriteTo(writer);
        }

        /// <summary>
        /// An object whose type has no kind name, or that is not written as a JSON object, is
        /// written as it is.
        /// </summary>
        public JToken CreateObject(object obj, JsonSerializer serializer)
        {
            var token = JToken.FromObject(obj, serializer);
            var kind = GetKind(obj.GetType());
            if (token is JObject jObject && kind != null && jObject.Property(KindFieldName) == null)
            {
                jObject.AddFirst(new JProperty(KindFieldName, kind));
            }

            return token;
        }

        private string GetKind(Type type)
        {
            if (kindFieldNamesByType.TryGetValue(type, out var kind))
            {
                return kind;
            }

            return kindFieldNamesByType.FirstOrDefault(pair => pair.Key.IsAssignableFrom(type)).Value;
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) =>
            throw new NotSupportedException();
    }
}
