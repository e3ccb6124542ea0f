using Design = Zaldaren.Design;
using System;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.Json.Schema;
using Zaldaren.Enums;
using ElbeLia.AI.Chat.ProjectModel.Triggers;

namespace ElbeLia.AI.Chat.Tools.SchemaCustomizers;

/// <summary>
/// Adds enumerations for supported data types, operators, and logical connectors for trigger conditions.
/// </summary>
internal sealed class TriggerConditionUpdateModelSchemaCustomizer : IToolArgsSchemaCustomizer
{
    /// <summary>
    /// Applies enum constraints based on the conditions property being described.
    /// </summary>
    /// <param name="context">Schema export context.</param>
    /// <param name="jsonObject">Mutable schema object for the current property.</param>
    /// <remarks>
    /// Supported property names include:
    /// <list type="bullet">
    /// <item><description><c>TriggerConditionDataType</c> for <c>VariableComparison</c>.</description></item>
    /// <item><description><c>Operator</c> for comparison operators.</description></item>
    /// <item><description><c>AndOr</c> for logical connectors.</description></item>
    /// <item><description><c>ShapeStateOperator</c> for state comparisons.</description></item>
    /// </list>
    /// </remarks>
    public void CustomizeSchema(JsonSchemaExporterContext context, JsonObject jsonObject)
    {
        // Each check compares the property name ignoring case and runs independently; a missing
        // property info matches none.
        if (context.PropertyInfo?.Name.Equals("TriggerConditionDataType", StringComparison.OrdinalIgnoreCase) ?? false)
        {
            jsonObject.Insert(0, "enum", SupportedDataTypeNodes.DeepClone());
        }

        if (context.PropertyInfo?.Name.Equals("Operator", StringComparison.OrdinalIgnoreCase) ?? false)
        {
            jsonObject.Insert(0, "enum", ConditionalOperatorNodes.DeepClone());
        }

        if (context.PropertyInfo?.Name.Equals("AndOr", StringComparison.OrdinalIgnoreCase) ?? false)
        {
            // Only And and Or are offered as logical connectors, written by hand rather than taken
            // from an enum.
            jsonObject.Insert(0, "enum", new JsonArray(JsonValue.Create("And"), JsonValue.Create("Or")));
        }

        if (context.PropertyInfo?.Name.Equals("ShapeStateOperator", StringComparison.OrdinalIgnoreCase) ?? false)
        {
            jsonObject.Insert(0, "enum", ShapeStateOperatorNodes.DeepClone());
        }
    }

    /// <summary>
    /// Built once per type; each call inserts a copy of these arrays. Each holds names as
    /// strings, so the schema accepts enum names rather than numbers.
    /// </summary>
    private static readonly JsonArray SupportedDataTypeNodes = new(TriggerConditionTypes.SupportedNames.Select(name => (JsonNode)JsonValue.Create(name)!).ToArray());

    /// <summary>
    /// Shape state comparisons allow only the equality and inequality operators.
    /// </summary>
    private static readonly JsonArray ShapeStateOperatorNodes = new(TriggerConditionTypes.EqualityInequalityOperators.Select(op => (JsonNode)JsonValue.Create(op.ToString())!).ToArray());

    /// <summary>
    /// Only the operators marked conditional are offered.
    /// </summary>
    private static readonly JsonArray ConditionalOperatorNodes = new(Enum.GetValues(typeof(Operators))
        .Cast<Operators>()
        .Where(Zaldaren.Design.Triggers.OperatorDataValues.IsConditional)
        .Select(op => (JsonNode)JsonValue.Create(op.ToString())!)
        .ToArray());
}
