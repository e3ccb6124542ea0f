/*
 * Closes a fill: ToString gives "E", and a private converter makes JSON output the fixed object
 * {"fill":"none"}. Reading this type from JSON throws NotSupportedException.
 */
using System;
using Zaldaren.Bridgewater.Serialization.Json;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Zaldaren.Bridgewater.Player.Objects.Data.Commands
{
    [JsonConverter(typeof(EndFillJsonConverter))]
    public class EndFill : VectorCommand, IJsonEndFillCommand
    {
        private sealed class EndFillJsonConverter : JsonConverter<EndFill>
        {
            public override void WriteJson(JsonWriter writer, EndFill value, JsonSerializer serializer)
            {
                // Every instance produces the same object; the EndFill value itself is not read.
                var obj = new JObject { new JProperty("fill", "none") };

                serializer.Serialize(writer, obj);
            }

            public override EndFill ReadJson(JsonReader reader, Type objectType, EndFill existingValue, bool hasExistingValue,
                JsonSerializer serializer)
            {
                // Only writing is supported.
                throw new NotSupportedException();
            }
        }

        private const string CommandId = "E";
        public override string ToString()
        {
            return CommandId;
        }
    }
}
