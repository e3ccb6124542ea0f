/*
 * Adjusts the JSON schema produced for tool arguments by adding an "enum" list to two specific
 * properties, so the caller sees the allowed values. The hook runs on each schema node and matches
 * nodes by property name, case-insensitively. Shape type names come from ProjectModelHelper, and
 * trigger event IDs come from TriggerEvents.Events.
 */
using ElbeLia.AI.Chat.ProjectModel;
using System.Linq;
using Zaldaren.Design.Triggers;
using System;
namespace ElbeLia.AI.Chat.Tools.SchemaCustomizers;
using Design = Zaldaren.Design;

using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Schema;
using Zaldaren.Design.Triggers;
using ProjectModel;

internal sealed class CreateOrUpdateShapeArgsSchemaCustomizer: IToolArgsSchemaCustomizer
{
    public void CustomizeSchema(
        JsonSchemaExporterContext context,
        JsonObject jsonObject)
    {
        // PropertyInfo is null for nodes that are not properties, such as the root object, so the
        // null-conditional yields null and the check is false.
        if (context.PropertyInfo?.Name.Equals("ShapeType", StringComparison.OrdinalIgnoreCase) == true)
        {
            var shapeTypes = ProjectModelHelper.GetShapeTypes();

            // Insert at the start of the property
            jsonObject.Insert(0, "enum", new JsonArray([.. shapeTypes.Select(type => JsonValue.Create(type.Name))]));
        }
        // Matched by name alone, so any property called OnStringEvent in the exported schema gets
        // the event ID list.
        if (context.PropertyInfo?.Name.Equals("OnStringEvent", StringComparison.OrdinalIgnoreCase) == true)
        {
            // Insert at the start of the property
            jsonObject.Insert(0, "enum", new JsonArray([.. TriggerEvents.Events
                .Select(triggerEvent => JsonValue.Create(triggerEvent.Id))]));
        }
    }
}
