using System;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.Json.Schema;
using ElbeLia.AI.Chat.Tools.Triggers;

namespace ElbeLia.AI.Chat.Tools.SchemaCustomizers;

/// <summary>
/// Lists the events the extended JavaScript trigger tool accepts, so the model can only choose one
/// that passes the tool's check, and keeps the timeline time from going negative.
/// </summary>
internal sealed class CreateOrUpdateJavascriptTriggerToolExtendedArgsSchemaCustomizer : IToolArgsSchemaCustomizer
{
    public void CustomizeSchema(JsonSchemaExporterContext context, JsonObject jsonObject)
    {
        if (context.PropertyInfo?.Name.Equals("Event", StringComparison.OrdinalIgnoreCase) == true)
        {
            // Inserted at index 0 so the enum constraint comes first in the property's schema.
            jsonObject.Insert(0, "enum", new JsonArray(CreateOrUpdateJavascriptTriggerToolExtended.SupportedTriggerEvents
                .Select(triggerEvent => (JsonNode)JsonValue.Create(triggerEvent)!)
                .ToArray()));
        }

        CreateOrUpdateJavascriptTriggerToolArgsSchemaCustomizer.TryInsertTimeMinimum(context, jsonObject);
    }
}
