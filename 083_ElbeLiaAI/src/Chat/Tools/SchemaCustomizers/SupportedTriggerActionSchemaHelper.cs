/*
 * Adds an enum of supported trigger action names to a schema node, but only for a property named
 * Action, ignoring case; both trigger customizers call it.
 */
using Design = Zaldaren.Design;
using System;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.Json.Schema;
using Zaldaren.Design.Triggers;

namespace ElbeLia.AI.Chat.Tools.SchemaCustomizers;

internal static class SupportedTriggerActionSchemaHelper
{
    internal static void TryInsertSupportedActionEnum(JsonSchemaExporterContext context, JsonObject jsonObject)
    {
        // A null PropertyInfo gives null, which is not true, so such nodes are skipped.
        if (context.PropertyInfo?.Name.Equals("Action", StringComparison.OrdinalIgnoreCase) != true)
        {
            return;
        }

        // Only actions that pass IsSupportedAction are listed, written as names rather than
        // numbers.
        var actionNodes = Enum.GetValues(typeof(Zaldaren.Design.Triggers.Action))
            .Cast<Zaldaren.Design.Triggers.Action>()
            .Where(Tools.Triggers.EditTriggerEventValidation.IsSupportedAction)
            .Select(action => (JsonNode)JsonValue.Create(action.ToString())!)
            .ToArray();

        jsonObject.Insert(0, "enum", new JsonArray(actionNodes));
    }
}
