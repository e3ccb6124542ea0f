/*
 * Turns a design-side trigger condition into a flat row of string and number fields. The
 * constructor fills only the fields that belong to the row's data type, turning shape and variable
 * Guids into string ids. For VariableValue rows it picks the bool, string or number field from the
 * variable's data type. When the variable cannot be looked up, it infers that type from the stored
 * bool text and the operator.
 */
using Zaldaren;
using System;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;
using System.ComponentModel;

namespace ElbeLia.AI.Chat.ProjectModel.Triggers;

/// <summary>
/// One row in a trigger condition group. Serialized with flat, ID-based properties.
/// The JSON schema describes each field; use <see cref="TriggerConditionDataType"/> to pick the correct shape.
/// </summary>
internal sealed class TriggerConditionModel
{
    /// <summary>Human-readable summary of the condition.</summary>
    [SchemaIgnore]
    public string? Description { get; }

    /// <summary>
    /// Holds the enum member name from ToString, e.g. "ShapeState"; the same text form is used for
    /// AndOr and the operators.
    /// </summary>
    [Description("The data type for the trigger condition: WindowType, VariableValue, VariableVariable, ShapeState, or Language.")]
    public string? TriggerConditionDataType { get; init; }

    // --- WindowType ---

    [Description("For WindowType only: false = the slide is in the player frame; true = this slide is lightboxed.")]
    public bool? LightBoxed { get; init; }

    // --- ShapeState ---

    [Description("For ShapeState only: shape id from shapes[].")]
    public string? ShapeId { get; init; }

    [Description("For ShapeState only: state name from shapes[].states.")]
    public string? ShapeStateName { get; init; }

    [Description("For ShapeState only: Equality or Inequality.")]
    public string? ShapeStateOperator { get; init; }

    // --- Language ---

    [Description("For Language only: internal language name from languages[].name.")]
    public string? LanguageName { get; init; }

    // --- VariableValue ---

    [Description("For VariableValue and VariableVariable: variable id from variables[].")]
    public string? VariableId { get; init; }

    [Description("For VariableVariable only: second variable id from variables[].")]
    public string? Variable2Id { get; init; }

    [Description("For VariableValue, VariableVariable, and Language: comparison operator.")]
    public string? Operator { get; init; }

    [Description("For VariableValue on Boolean variables only.")]
    public bool? BoolValue { get; init; }

    [Description("For VariableValue on String variables only.")]
    public string? StringValue { get; init; }

    [Description("For VariableValue on Number variables only.")]
    public double? NumberValue { get; init; }

    [Description("For VariableValue on Number variables with operator Between only.")]
    public double? NumberValue2 { get; init; }

    // --- Group logic ---

    [Description("How this condition joins the previous one. And or Or. Ignored for the first condition.")]
    public string? AndOr { get; init; }

    /// <summary>
    /// With init-only setters, rows can also be built directly from property values.
    /// </summary>
    public TriggerConditionModel() { }

    public TriggerConditionModel(
        ITriggerConditionItem conditionItem,
        Zaldaren.Design.Triggers.IVariables? variables = null)
    {
        // Description is copied for every type except ShapeState and Language, and is set nowhere
        // else since it has no setter.
        if (conditionItem.TriggerConditionDataType is not Zaldaren.Enums.TriggerConditionDataType.ShapeState and not Zaldaren.Enums.TriggerConditionDataType.Language)
        {
            Description = conditionItem.Description;
        }

        TriggerConditionDataType = conditionItem.TriggerConditionDataType.ToString();
        AndOr = conditionItem.AndOr.ToString();

        // WindowType rows carry only LightBoxed and AndOr.
        if (conditionItem.TriggerConditionDataType == Zaldaren.Enums.TriggerConditionDataType.WindowType)
        {
            LightBoxed = conditionItem.LightBoxed;
            return;
        }

        if (conditionItem.TriggerConditionDataType == Zaldaren.Enums.TriggerConditionDataType.ShapeState)
        {
            // An empty Guid leaves ShapeId null instead of producing an id.
            if (conditionItem.ShapeGuid != Guid.Empty)
            {
                ShapeId = CommonUtils.GetUniqueKey(conditionItem.ShapeGuid);
            }

            // Empty names are normalized to null so that blank and missing read the same.
            ShapeStateName = string.IsNullOrEmpty(conditionItem.ShapeStateName)
                ? null
                : conditionItem.ShapeStateName;
            ShapeStateOperator = conditionItem.ShapeStateOperator.ToString();
            return;
        }

        if (conditionItem.TriggerConditionDataType == Zaldaren.Enums.TriggerConditionDataType.Language)
        {
            // Language rows reuse Operator, and the language name comes from Value1.
            Operator = conditionItem._Operator.ToString();
            LanguageName = string.IsNullOrEmpty(conditionItem.Value1) ? null : conditionItem.Value1;
            return;
        }

        // All remaining types get variable ids resolved in the context of the given variables.
        if (conditionItem.VariableGuid != Guid.Empty)
        {
            VariableId = VariableContextIdHelper.GetContextId(conditionItem.VariableGuid, variables);
        }

        if (conditionItem.TriggerConditionDataType == Zaldaren.Enums.TriggerConditionDataType.VariableVariable &&
            conditionItem.Variable2Guid != Guid.Empty)
        {
            Variable2Id = VariableContextIdHelper.GetContextId(conditionItem.Variable2Guid, variables);
        }

        if (conditionItem.TriggerConditionDataType is Zaldaren.Enums.TriggerConditionDataType.VariableValue or Zaldaren.Enums.TriggerConditionDataType.VariableVariable)
        {
            Operator = conditionItem._Operator.ToString();
        }

        // Only VariableValue rows carry a literal value; VariableVariable compares two ids and
        // stops here.
        if (conditionItem.TriggerConditionDataType != Zaldaren.Enums.TriggerConditionDataType.VariableValue ||
            ResolveVariableValueDataType(conditionItem, variables) is not { } valueDataType)
        {
            return;
        }

        switch (valueDataType)
        {
            case VariableDataType.Boolean:
                BoolValue = ParseBoolValue(conditionItem.BoolValue);
                break;
            case VariableDataType.String:
                StringValue = string.IsNullOrEmpty(conditionItem.Value1) ? null : conditionItem.Value1;
                break;
            case VariableDataType.Number:
                NumberValue = conditionItem.FloatValue1;
                // The second number is copied only for Between, so other operators never expose a
                // stale FloatValue2.
                if (conditionItem._Operator == Operators.Between)
                {
                    NumberValue2 = conditionItem.FloatValue2;
                }
                break;
        }
    }

    private static VariableDataType? ResolveVariableValueDataType(
        ITriggerConditionItem conditionItem,
        Zaldaren.Design.Triggers.IVariables? variables)
    {
        // Without a variables collection, even a known variable falls through to inference. The
        // attempt-count Guid is treated as Number before any lookup.
        if (variables is not null && conditionItem.VariableGuid != Guid.Empty)
        {
            if (conditionItem.VariableGuid == Zaldaren.Design.Triggers.Variables.AttemptCountGuid)
            {
                return VariableDataType.Number;
            }

            Zaldaren.Design.Triggers.IVariable? variable = variables.Find(conditionItem.VariableGuid);
            if (variable is not null)
            {
                return variable.VariableDataType;
            }
        }

        return InferOrphanVariableValueDataType(conditionItem);
    }

    private static VariableDataType InferOrphanVariableValueDataType(ITriggerConditionItem conditionItem)
    {
        // The inference order is: bool text present gives Boolean; Between or an int-only operator
        // gives Number; a string-only operator gives String; then non-empty Value1 gives String;
        // finally int-capable operators give Number, else String.
        if (!string.IsNullOrEmpty(conditionItem.BoolValue))
        {
            return VariableDataType.Boolean;
        }

        Operators opTag = conditionItem._Operator;
        if (opTag == Operators.Between ||
            (OperatorDataValues.UsedForInt(opTag) &&
             !OperatorDataValues.UsedForString(opTag) &&
             !OperatorDataValues.UsedForBool(opTag)))
        {
            return VariableDataType.Number;
        }

        if (OperatorDataValues.UsedForString(opTag) &&
            !OperatorDataValues.UsedForInt(opTag) &&
            !OperatorDataValues.UsedForBool(opTag))
        {
            return VariableDataType.String;
        }

        if (!string.IsNullOrEmpty(conditionItem.Value1))
        {
            return VariableDataType.String;
        }

        return OperatorDataValues.UsedForInt(opTag) ? VariableDataType.Number : VariableDataType.String;
    }

    private static bool? ParseBoolValue(string? boolValue)
    {
        if (string.IsNullOrEmpty(boolValue))
        {
            return null;
        }

        // Comparison ignores case, so "TRUE" gives true and any other non-empty text, such as
        // "yes", gives false.
        return string.Equals(boolValue, bool.TrueString, StringComparison.OrdinalIgnoreCase) ||
               string.Equals(boolValue, "True", StringComparison.OrdinalIgnoreCase);
    }
}
