using System;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.Json.Schema;
using Zaldaren.Design.Triggers;

namespace ElbeLia.AI.Chat.Tools.SchemaCustomizers;

/// <summary>
/// Adjusts trigger definition schemas to expose supported events and actions.
/// </summary>
internal sealed class TriggerUpdateModelSchemaCustomizer : IToolArgsSchemaCustomizer
{
    /// <summary>
    /// Applies constraints to the trigger event and action properties.
    /// </summary>
    /// <param name="context">Schema export context.</param>
    /// <param name="jsonObject">Mutable schema object for the current property.</param>
    /// <remarks>
    /// Supported property names include:
    /// <list type="bullet">
    /// <item><description><c>OnStringEvent</c> for supported trigger events.</description></item>
    /// <item><description><c>Action</c> for supported action types.</description></item>
    /// </list>
    /// </remarks>
    public void CustomizeSchema(JsonSchemaExporterContext context, JsonObject jsonObject)
    {
        // Events are listed by their string ids and filtered through the same validation the edit
        // tool uses, so the model can only choose events that will pass it.
        if (context.PropertyInfo?.Name.Equals("OnStringEvent", StringComparison.OrdinalIgnoreCase) ?? false)
        {
            jsonObject.Insert(0, "enum", new JsonArray(
                TriggerEvents.Events
                    .Where(triggerEvent => Tools.Triggers.EditTriggerEventValidation.IsSupportedEvent(triggerEvent.Id))
                    .Select(triggerEvent => (JsonNode)JsonValue.Create(triggerEvent.Id)!).ToArray()));
        }

        // Runs for every property; it returns early unless the property is named Action.
        SupportedTriggerActionSchemaHelper.TryInsertSupportedActionEnum(context, jsonObject);
    }
}
