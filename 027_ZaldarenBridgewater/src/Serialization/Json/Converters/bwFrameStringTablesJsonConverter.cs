/*
 * Writes a list of string tables as one JSON object keyed by table name, and reading throws. Each
 * table holds kind "string_table" and a "string" object mapping string id to text. Strings that
 * share an id collapse to a single entry, so the id keys stay unique.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Bridgewater.Common;
using Zaldaren.Bridgewater.Frame;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Zaldaren.Bridgewater.Serialization.Json.Converters
{
    internal sealed class bwFrameStringTablesJsonConverter : JsonConverter<List<bwStringTable>>
    {
        public override void WriteJson(JsonWriter writer, List<bwStringTable> value, JsonSerializer serializer)
        {
            var jsonOutput = new JObject();

            foreach (var stringTable in value)
            {
                var output = new JObject
                {
                    new JProperty("kind", "string_table"),
                };

                var stringProperty = new JObject();

                // Reduce duplicate strings
                var uniqueStrings = GetUniqueStrings(stringTable.Strings);

                foreach (var uniqueString in uniqueStrings)
                {
                    stringProperty.Add(new JProperty(uniqueString.Id, uniqueString.Text));
                }

                output.Add(new JProperty("string", stringProperty));
                // Two tables with the same Name make JObject.Add throw.
                jsonOutput.Add(new JProperty(stringTable.Name, output));
            }

            serializer.Serialize(writer, jsonOutput);
        }

        public override List<bwStringTable> ReadJson(JsonReader reader, Type objectType, List<bwStringTable> existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }

        private IEnumerable<bwString> GetUniqueStrings(IEnumerable<bwString> strings)
        {
            // GroupBy keeps ids in first-seen order, and First takes the earliest string in each
            // group: for ids a, b, a the first "a" text wins and the output order is a, b.
            return strings.GroupBy(s => s.Id).Select(g => g.First());
        }
    }
}
