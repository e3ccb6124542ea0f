using System;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.Json.Schema;
using Zaldaren.Enums;

namespace ElbeLia.AI.Chat.Tools.SchemaCustomizers;

/// <summary>
/// Takes key press out of the submission types the question settings offer (the arguments say: not onKeyPress).
/// </summary>
internal sealed class QuestionSettingsArgsSchemaCustomizer : IToolArgsSchemaCustomizer
{
    public void CustomizeSchema(JsonSchemaExporterContext context, JsonObject jsonObject)
    {
        if (context.PropertyInfo?.Name.Equals("SubmissionType", StringComparison.OrdinalIgnoreCase) != true
            || jsonObject["enum"] is not JsonArray values)
        {
            return;
        }

        foreach (var keyPress in values.Where(value => value is JsonValue && value.ToString() == nameof(InteractionSubmissionType.OnKeyPress)).ToList())
        {
            values.Remove(keyPress);
        }
    }
}
