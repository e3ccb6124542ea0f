/*
 * Writes a list of localized strings as a single JSON object keyed by id. Reading JSON back is not
 * supported.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace Zaldaren.Design.Publish.Player
{
    internal sealed class LocalizedLanguageStringsJsonConverter : JsonConverter<List<LocalizedLanguageString>>
    {
        public override void WriteJson(JsonWriter writer, List<LocalizedLanguageString> value, JsonSerializer serializer)
        {
            var data = new JObject();
            foreach (var item in value)
            {
                // For example, an id "title" with text "Intro" becomes "title": "Intro". Two items
                // with the same id make JObject.Add throw.
                data.Add(new JProperty(item.Id, item.String));
            }
            serializer.Serialize(writer, data);
        }

        public override List<LocalizedLanguageString> ReadJson(JsonReader reader, Type objectType, List<LocalizedLanguageString> existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            // The converter serves output only; deserializing a LocalizedLanguage through it
            // throws.
            throw new NotSupportedException();
        }
    }
}
