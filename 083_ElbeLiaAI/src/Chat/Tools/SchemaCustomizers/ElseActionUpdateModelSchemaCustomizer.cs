using System.Text.Json.Nodes;
using System.Text.Json.Schema;

namespace ElbeLia.AI.Chat.Tools.SchemaCustomizers;

/// <summary>
/// Narrows the else branch action to the subset the runtime processor can execute.
/// </summary>
internal sealed class ElseActionUpdateModelSchemaCustomizer : IToolArgsSchemaCustomizer
{
    /// <summary>
    /// Adds the supported action enum to the else-only trigger action schema node.
    /// </summary>
    /// <param name="context">Schema export context.</param>
    /// <param name="jsonObject">Mutable schema object for the current property.</param>
    public void CustomizeSchema(JsonSchemaExporterContext context, JsonObject jsonObject)
    {
        // Shares the action filter with the trigger customizer so both branches offer the same set
        // of supported actions.
        SupportedTriggerActionSchemaHelper.TryInsertSupportedActionEnum(context, jsonObject);
    }
}
