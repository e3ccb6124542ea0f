using System;
using System.Text.Json.Nodes;
using System.Text.Json.Schema;

namespace ElbeLia.AI.Chat.Tools.SchemaCustomizers;

/// <summary>
/// The time of a timeline trigger is a point on the slide's timeline, so it cannot be negative.
/// </summary>
internal sealed class CreateOrUpdateJavascriptTriggerToolArgsSchemaCustomizer : IToolArgsSchemaCustomizer
{
    public void CustomizeSchema(JsonSchemaExporterContext context, JsonObject jsonObject)
    {
        TryInsertTimeMinimum(context, jsonObject);
    }

    internal static void TryInsertTimeMinimum(JsonSchemaExporterContext context, JsonObject jsonObject)
    {
        if (context.PropertyInfo?.Name.Equals("TimeSeconds", StringComparison.OrdinalIgnoreCase) == true)
        {
            jsonObject["minimum"] = 0;
        }
    }
}
