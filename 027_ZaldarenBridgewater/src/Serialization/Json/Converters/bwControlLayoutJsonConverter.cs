/*
 * Serializes a control layout as a JSON object keyed by control name, and reading throws. A
 * control that has children becomes a nested object holding its own "enabled" flag plus one
 * boolean per child. A control without children maps straight to its Enabled boolean.
 */
using Zaldaren.Bridgewater.Frame;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;

namespace Zaldaren.Bridgewater.Serialization.Json.Converters
{
    public sealed class bwControlLayoutJsonConverter : JsonConverter<bwControlLayout>
    {
        public override void WriteJson(JsonWriter writer, bwControlLayout value, JsonSerializer serializer)
        {
            JObject controlLayoutsValue = new JObject();

            foreach (var control in value.Controls)
            {
                // A null child list and an empty one both take the leaf branch.
                if (control.Controls?.Any() == true)
                {
                    var controlNestedLayout = new JObject();
                    controlNestedLayout.Add(new JProperty("enabled", control.Enabled));

                    foreach (var controlChild in control.Controls)
                        controlNestedLayout.Add(new JProperty(controlChild.Name, controlChild.Enabled));

                    controlLayoutsValue.Add(new JProperty(control.Name, controlNestedLayout));
                }
                else
                {
                    controlLayoutsValue.Add(new JProperty(control.Name, control.Enabled));
                }
            }

            serializer.Serialize(writer, controlLayoutsValue);
        }

        public override bwControlLayout ReadJson(JsonReader reader, Type objectType, bwControlLayout existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }
    }
}
