/*
 * Checks the conditions list of a trigger update before it is applied, and returns false with a
 * readable error message at the first problem it finds. TryValidateConditions walks the conditions
 * in order, parses each data type and andOr joiner, and hands the condition to a validator for its
 * type. Each validator first rejects fields that belong to other condition types by comparing the
 * flags of the fields present against a per-type allowed mask. It then checks required fields,
 * parses the operator and resolves ids or names against the slide's project through
 * ProjectModelHelper or LanguageContextBuilder. The parse helpers are internal so other trigger
 * code can reuse them.
 */
using System.Globalization;
using Zaldaren.Collections.Generic;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.ProjectModel.Triggers;
using ElbeLia.AI.Chat.Tools.Triggers.Args;
using Zaldaren.Translation;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ElbeLia.AI.Chat.Tools.Triggers;

/// <summary>
/// Validates trigger condition fields on <see cref="TriggerUpdateModel"/> before
/// <see cref="ProjectModelHelper.ApplyTriggerUpdate"/> runs.
/// </summary>
internal static class EditTriggerConditionValidation
{
    /// <summary>
    /// Each bit stands for one group of condition fields. GetPresentGroups ORs together the groups
    /// a condition carries, and HasConflictingFields masks out the ones its type allows.
    /// </summary>
    [Flags]
    private enum ConditionFieldGroups
    {
        None = 0,
        Window = 1 << 0,
        VariableId = 1 << 1,
        Variable2Id = 1 << 2,
        Operator = 1 << 3,
        VariableValues = 1 << 4,
        Shape = 1 << 5,
        Language = 1 << 6,
    }

    /// <summary>
    /// Lists, per data type, the field groups a condition of that type may carry.
    /// HasConflictingFields indexes it directly, so it needs an entry for every type passed to that
    /// method, which is each of the five handled in the switch below.
    /// </summary>
    private static readonly IReadOnlyDictionary<TriggerConditionDataType, ConditionFieldGroups> AllowedFieldGroups =
        new Dictionary<TriggerConditionDataType, ConditionFieldGroups>
        {
            [TriggerConditionDataType.WindowType] = ConditionFieldGroups.Window,
            [TriggerConditionDataType.VariableValue] = ConditionFieldGroups.VariableId | ConditionFieldGroups.Operator | ConditionFieldGroups.VariableValues,
            [TriggerConditionDataType.VariableVariable] = ConditionFieldGroups.VariableId | ConditionFieldGroups.Variable2Id | ConditionFieldGroups.Operator,
            [TriggerConditionDataType.ShapeState] = ConditionFieldGroups.Shape,
            [TriggerConditionDataType.Language] = ConditionFieldGroups.Operator | ConditionFieldGroups.Language,
        };

    /// <summary>
    /// Returns true when the update carries no condition change or every condition passes;
    /// otherwise it stops at the first failing condition and leaves that message in error.
    /// existingTrigger may be null, and then the empty-array guard is skipped and an empty list is
    /// accepted.
    /// </summary>
    internal static bool TryValidateConditions(
        TriggerUpdateModel update,
        ISlideBase slideBase,
        ProjectModelHelper projectModelHelper,
        ITriggerBase existingTrigger,
        out string error)
    {
        error = null;

        // A null array means the update leaves conditions alone, which is different from an empty
        // array, which clears them.
        if (update.Conditions == null)
        {
            return true;
        }

        // An empty array against a trigger that already has no conditions changes nothing, so it
        // is reported as a likely mistake instead of a silent no-op. The message points at a jq
        // filter that produced the empty array.
        if (existingTrigger != null
            && update.Conditions.Length == 0
            && existingTrigger.Conditions.Count == 0)
        {
            error = "conditions: [] would clear all trigger conditions, but this trigger has none — no condition change was applied. "
                + "If you meant to add a variable condition, use a literal variables[].id for variableId. "
                + "Do not use jq select(.name == ...) for variableId; when no variable matches, jq silently produces an empty conditions array.";
            return false;
        }

        for (var index = 0; index < update.Conditions.Length; index++)
        {
            var condition = update.Conditions[index];
            // Null entries would otherwise throw when their fields are read below.
            if (condition == null)
            {
                error = "Each trigger condition must be a valid object.";
                return false;
            }

            if (!TryParseDataType(condition.TriggerConditionDataType, out var dataType, out error))
            {
                return false;
            }

            // The joiner links a condition to the one before it, so it is only checked from the
            // second condition on. A blank value is allowed and later reads as And through
            // ParseAndOr.
            if (index > 0 && !string.IsNullOrEmpty(condition.AndOr) && !TryParseAndOr(condition.AndOr, out _))
            {
                error = string.Format(CultureInfo.InvariantCulture, "Invalid andOr '{0}'. Use And or Or.", condition.AndOr);
                return false;
            }

            // The andOr and data-type checks above apply to every type; everything else, including
            // the foreign-field check, happens inside each type's validator.
            switch (dataType)
            {
                case TriggerConditionDataType.WindowType:
                    if (!TryValidateWindowTypeCondition(condition, out error)) return false;
                    break;
                case TriggerConditionDataType.VariableValue:
                    if (!TryValidateVariableValueCondition(condition, slideBase, projectModelHelper, out error)) return false;
                    break;
                case TriggerConditionDataType.VariableVariable:
                    if (!TryValidateVariableVariableCondition(condition, slideBase, projectModelHelper, out error)) return false;
                    break;
                case TriggerConditionDataType.ShapeState:
                    if (!TryValidateShapeStateCondition(condition, slideBase, projectModelHelper, out error)) return false;
                    break;
                case TriggerConditionDataType.Language:
                    if (!TryValidateLanguageCondition(condition, slideBase, out error)) return false;
                    break;
                // Reached only if a name in TriggerConditionTypes.SupportedNames parses to a value
                // that is not handled above.
                default:
                    error = string.Format(CultureInfo.InvariantCulture, ToolFailureMessages.EditTriggerConditionUnsupportedDataTypeFormat, condition.TriggerConditionDataType ?? string.Empty);
                    return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Lenient counterpart of TryParseAndOr for use after validation: blank or unrecognized text
    /// falls back to And, so "or" gives Or and "xor" gives And.
    /// </summary>
    internal static TriggerANDOR ParseAndOr(string andOr)
    {
        return TryParseAndOr(andOr, out var parsed) ? parsed : TriggerANDOR.And;
    }

    /// <summary>
    /// Matches the name against TriggerConditionTypes.SupportedNames ignoring case, then parses the
    /// listed spelling, so "variablevalue" is accepted. On failure dataType holds ShapeState and
    /// error holds the message.
    /// </summary>
    internal static bool TryParseDataType(string dataTypeName, out TriggerConditionDataType dataType, out string error)
    {
        dataType = TriggerConditionDataType.ShapeState;
        error = null;

        if (string.IsNullOrWhiteSpace(dataTypeName))
        {
            error = ToolFailureMessages.EditTriggerConditionRequiresDataType;
            return false;
        }

        // Parsing the listed name instead of the input keeps only listed names valid; a name
        // missing from the list fails even if the enum has such a member.
        foreach (var name in TriggerConditionTypes.SupportedNames)
        {
            if (string.Equals(dataTypeName, name, StringComparison.OrdinalIgnoreCase)
                && Enum.TryParse(name, out dataType))
            {
                return true;
            }
        }

        error = string.Format(CultureInfo.InvariantCulture, ToolFailureMessages.EditTriggerConditionUnsupportedDataTypeFormat, dataTypeName);
        return false;
    }

    /// <summary>
    /// True only when the operator is set, is defined for the variable's data type, and is a
    /// conditional operator; other members of the same enum fail here. variable must not be null.
    /// </summary>
    internal static bool IsOperatorValidForVariableComparison(Operators op, IVariable variable)
    {
        return op != Operators.None
            && OperatorDataValues.ContainsVarDataType(new[] { variable.VariableDataType }, op)
            && Zaldaren.Design.Triggers.OperatorDataValues.IsConditional(op);
    }

    private static bool TryValidateWindowTypeCondition(TriggerConditionUpdateModel condition, out string error)
    {
        error = null;

        // lightBoxed is checked before conflicts, so a condition that lacks it and also carries
        // foreign fields reports the missing lightBoxed.
        if (!condition.LightBoxed.HasValue)
        {
            error = "WindowType conditions require lightBoxed (false = in player frame, true = lightboxed).";
            return false;
        }

        if (HasConflictingFields(TriggerConditionDataType.WindowType, condition, out error))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Runs the cheap field checks before the shape lookup, so a malformed condition never reaches
    /// projectModelHelper. An omitted shapeStateOperator is allowed and parses as Equality.
    /// </summary>
    private static bool TryValidateShapeStateCondition(
        TriggerConditionUpdateModel condition,
        ISlideBase slideBase,
        ProjectModelHelper projectModelHelper,
        out string error)
    {
        error = null;

        if (HasConflictingFields(TriggerConditionDataType.ShapeState, condition, out error))
        {
            return false;
        }

        if (string.IsNullOrWhiteSpace(condition.ShapeId))
        {
            error = "ShapeState conditions require shapeId from shapes[].";
            return false;
        }

        if (string.IsNullOrWhiteSpace(condition.ShapeStateName))
        {
            error = "ShapeState conditions require shapeStateName from shapes[].states.";
            return false;
        }

        if (!TryParseShapeStateOperator(condition.ShapeStateOperator, out var op, out error))
        {
            return false;
        }

        // The helper fills error itself when the shape id does not resolve on the slide.
        if (!projectModelHelper.TryGetShapeForCondition(slideBase, condition.ShapeId, out var shape, out error))
        {
            return false;
        }

        // The state name is checked against the resolved shape, so the same name can pass on one
        // shape and fail on another.
        if (!ShapeStateTriggerHelper.IsValidShapeStateName(shape, condition.ShapeStateName))
        {
            error = string.Format(
                CultureInfo.InvariantCulture,
                "shapeStateName '{0}' is not a valid state for the target shape.",
                condition.ShapeStateName);
            return false;
        }

        return true;
    }

    /// <summary>
    /// After the foreign-field check, the project must support language conditions before any name
    /// is looked up. A null slideBase passes a null project to both LanguageContextBuilder calls.
    /// </summary>
    private static bool TryValidateLanguageCondition(
        TriggerConditionUpdateModel condition,
        ISlideBase slideBase,
        out string error)
    {
        error = null;

        if (HasConflictingFields(TriggerConditionDataType.Language, condition, out error))
        {
            return false;
        }

        if (!LanguageContextBuilder.IsLanguageConditionAvailable(slideBase?.Project))
        {
            error = "Language conditions require localization and a project with 2 or more languages.";
            return false;
        }

        if (string.IsNullOrWhiteSpace(condition.LanguageName))
        {
            error = "Language conditions require languageName from languages[].name.";
            return false;
        }

        // Unlike shape conditions, the operator is required here and must be Equality or
        // Inequality.
        if (!TryParseEqualityOperator(condition.Operator, out _, out error))
        {
            return false;
        }

        if (!LanguageContextBuilder.TryGetLanguageByName(slideBase?.Project, condition.LanguageName, out _))
        {
            error = string.Format(
                CultureInfo.InvariantCulture,
                "Language name '{0}' was not found. Use languages[].name from EditTriggerTool jq input or injected context.",
                condition.LanguageName);
            return false;
        }

        return true;
    }

    /// <summary>
    /// The shared checks come from TryValidateVariableConditionCore. The value fields are then
    /// matched to the resolved variable's data type and the parsed operator, which is why Between's
    /// second number can only be checked here.
    /// </summary>
    private static bool TryValidateVariableValueCondition(
        TriggerConditionUpdateModel condition,
        ISlideBase slideBase,
        ProjectModelHelper projectModelHelper,
        out string error)
    {
        if (!TryValidateVariableConditionCore(
            condition,
            slideBase,
            projectModelHelper,
            TriggerConditionDataType.VariableValue,
            out var variable,
            out var op,
            out error))
        {
            return false;
        }

        return TryValidateVariableValueFields(condition, variable.VariableDataType, op, out error);
    }

    /// <summary>
    /// Compares two variables instead of a variable and a literal. The operator from the core step
    /// is discarded because it was already checked against the first variable's data type, and the
    /// equal data-type rule below means it also suits the second.
    /// </summary>
    private static bool TryValidateVariableVariableCondition(
        TriggerConditionUpdateModel condition,
        ISlideBase slideBase,
        ProjectModelHelper projectModelHelper,
        out string error)
    {
        if (!TryValidateVariableConditionCore(
            condition,
            slideBase,
            projectModelHelper,
            TriggerConditionDataType.VariableVariable,
            out var variableOne,
            out _,
            out error))
        {
            return false;
        }

        if (string.IsNullOrWhiteSpace(condition.Variable2Id))
        {
            error = "VariableVariable conditions require variable2Id from variables[].";
            return false;
        }

        // The helper's own message is replaced so that the error names variable2Id instead of
        // variableId.
        if (!projectModelHelper.TryGetVariable(slideBase, condition.Variable2Id, out var variableTwo, out _))
        {
            error = string.Format(
                CultureInfo.InvariantCulture,
                "Variable id '{0}' was not found for variable2Id. Use variables[].id from EditTriggerTool jq input or injected context.",
                condition.Variable2Id);
            return false;
        }

        // Ids are compared ignoring case, so "Score" and "score" count as the same variable.
        if (string.Equals(condition.VariableId, condition.Variable2Id, StringComparison.OrdinalIgnoreCase))
        {
            error = "variable2Id must differ from variableId.";
            return false;
        }

        if (variableOne.VariableDataType != variableTwo.VariableDataType)
        {
            error = "VariableVariable conditions require both variables to have the same dataType.";
            return false;
        }

        if (HasVariableValueFields(condition))
        {
            error = "VariableVariable conditions cannot include boolValue, stringValue, or numberValue.";
            return false;
        }

        return true;
    }

    /// <summary>
    /// Holds the steps common to both variable condition types, in order: foreign fields,
    /// variableId, operator parse, variable lookup, and operator fit for the variable's data type.
    /// On success variable is non-null and op is not None.
    /// </summary>
    private static bool TryValidateVariableConditionCore(
        TriggerConditionUpdateModel condition,
        ISlideBase slideBase,
        ProjectModelHelper projectModelHelper,
        TriggerConditionDataType dataType,
        out IVariable variable,
        out Operators op,
        out string error)
    {
        variable = null;
        op = Operators.None;
        error = null;

        if (HasConflictingFields(dataType, condition, out error))
        {
            return false;
        }

        if (string.IsNullOrWhiteSpace(condition.VariableId))
        {
            error = "Variable conditions require variableId from variables[].";
            return false;
        }

        // Any Operators name parses here; whether it suits the variable is decided only after the
        // variable is resolved.
        if (!TryParseVariableOperator(condition.Operator, out op, out error))
        {
            return false;
        }

        if (!projectModelHelper.TryGetVariable(slideBase, condition.VariableId, out variable, out error))
        {
            return false;
        }

        if (!IsOperatorValidForVariableComparison(op, variable))
        {
            error = string.Format(
                CultureInfo.InvariantCulture,
                "Operator '{0}' is not valid for variable data type '{1}'.",
                op,
                variable.VariableDataType);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Requires exactly the value field that matches the variable's data type. numberValue2 is left
    /// out of the first tally because it only pairs with numberValue, and it is rejected for
    /// Boolean and String variables.
    /// </summary>
    private static bool TryValidateVariableValueFields(
        TriggerConditionUpdateModel condition,
        VariableDataType variableDataType,
        Operators op,
        out string error)
    {
        error = null;

        var booleanField = condition.BoolValue.HasValue;
        var stringField = condition.StringValue != null;
        var numberField = condition.NumberValue.HasValue;
        var number2Field = condition.NumberValue2.HasValue;
        // For example, boolValue true plus numberValue 3 gives a count of 2 and fails before the
        // data type is looked at.
        var valueFieldCount = (booleanField ? 1 : 0) + (stringField ? 1 : 0) + (numberField ? 1 : 0);

        if (valueFieldCount > 1)
        {
            error = "Variable conditions cannot include more than one value field (boolValue, stringValue, numberValue).";
            return false;
        }

        switch (variableDataType)
        {
            case VariableDataType.Boolean:
                if (!booleanField)
                {
                    error = "Boolean variable conditions require boolValue.";
                    return false;
                }

                if (stringField || numberField || number2Field)
                {
                    error = "Variable conditions cannot include more than one value field (boolValue, stringValue, numberValue).";
                    return false;
                }

                break;

            case VariableDataType.String:
                if (!stringField)
                {
                    error = "String variable conditions require stringValue.";
                    return false;
                }

                if (booleanField || numberField || number2Field)
                {
                    error = "Variable conditions cannot include more than one value field (boolValue, stringValue, numberValue).";
                    return false;
                }

                break;

            case VariableDataType.Number:
                if (!numberField)
                {
                    error = "Number variable conditions require numberValue.";
                    return false;
                }

                if (booleanField || stringField)
                {
                    error = "Variable conditions cannot include more than one value field (boolValue, stringValue, numberValue).";
                    return false;
                }

                // With Between, numberValue 5 and numberValue2 10 pass, equal values pass, and 10
                // with 5 fails.
                if (op == Operators.Between)
                {
                    if (!number2Field)
                    {
                        error = "Between conditions require numberValue2.";
                        return false;
                    }

                    if (condition.NumberValue2.Value < condition.NumberValue.Value)
                    {
                        error = "numberValue2 must be greater than or equal to numberValue.";
                        return false;
                    }
                }
                else if (number2Field)
                {
                    error = "numberValue2 is only valid when operator is Between.";
                    return false;
                }

                break;

            default:
                error = "Unsupported variable data type for conditions.";
                return false;
        }

        return true;
    }

    /// <summary>
    /// Any present group outside the allowed mask means the condition mixes fields. For a
    /// ShapeState condition that also sets variableId, present is Shape|VariableId (34) and allowed
    /// is Shape (32), so the leftover VariableId bit (2) makes this return true.
    /// </summary>
    private static bool HasConflictingFields(TriggerConditionDataType dataType, TriggerConditionUpdateModel condition, out string error)
    {
        error = null;
        var presentGroups = GetPresentGroups(condition);
        var allowedGroups = AllowedFieldGroups[dataType];
        var extraGroups = presentGroups & ~allowedGroups;
        if (extraGroups != ConditionFieldGroups.None)
        {
            error = ConflictingFieldsError(dataType);
            return true;
        }

        return false;
    }

    private static string ConflictingFieldsError(TriggerConditionDataType dataType)
    {
        return string.Format(
            CultureInfo.InvariantCulture,
            "{0} conditions cannot include fields for other condition types.",
            dataType);
    }

    /// <summary>
    /// A field counts as present when a nullable has a value or a string is not null or whitespace.
    /// stringValue is the exception: through HasVariableValueFields, an empty string still counts.
    /// </summary>
    private static ConditionFieldGroups GetPresentGroups(TriggerConditionUpdateModel condition)
    {
        var groups = ConditionFieldGroups.None;
        if (condition.LightBoxed.HasValue)
        {
            groups |= ConditionFieldGroups.Window;
        }

        if (!string.IsNullOrWhiteSpace(condition.VariableId))
        {
            groups |= ConditionFieldGroups.VariableId;
        }

        if (!string.IsNullOrWhiteSpace(condition.Variable2Id))
        {
            groups |= ConditionFieldGroups.Variable2Id;
        }

        if (!string.IsNullOrWhiteSpace(condition.Operator))
        {
            groups |= ConditionFieldGroups.Operator;
        }

        if (HasVariableValueFields(condition))
        {
            groups |= ConditionFieldGroups.VariableValues;
        }

        // Any one of the three shape fields marks the Shape group, so a stray shapeStateOperator
        // on its own is enough to conflict with other types.
        if (!string.IsNullOrWhiteSpace(condition.ShapeId)
            || !string.IsNullOrWhiteSpace(condition.ShapeStateName)
            || !string.IsNullOrWhiteSpace(condition.ShapeStateOperator))
        {
            groups |= ConditionFieldGroups.Shape;
        }

        if (!string.IsNullOrWhiteSpace(condition.LanguageName))
        {
            groups |= ConditionFieldGroups.Language;
        }

        return groups;
    }

    /// <summary>
    /// StringValue is compared only to null, so an empty string is a real value for String
    /// variables.
    /// </summary>
    private static bool HasVariableValueFields(TriggerConditionUpdateModel condition)
    {
        return condition.BoolValue.HasValue
            || condition.StringValue != null
            || condition.NumberValue.HasValue
            || condition.NumberValue2.HasValue;
    }

    /// <summary>
    /// The operator is optional here: blank input succeeds with Equality, and otherwise only
    /// Equality or Inequality is accepted.
    /// </summary>
    internal static bool TryParseShapeStateOperator(string operatorName, out Operators op, out string error)
    {
        return TryParseOperator(
            operatorName,
            TriggerConditionTypes.EqualityInequalityOperators,
            required: false,
            Operators.Equality,
            "Variable and Language conditions require operator.",
            "Invalid shapeStateOperator '{0}'. Use Equality or Inequality.",
            out op,
            out error);
    }

    internal static bool TryParseEqualityOperator(string operatorName, out Operators op, out string error)
    {
        return TryParseOperator(
            operatorName,
            TriggerConditionTypes.EqualityInequalityOperators,
            required: true,
            Operators.None,
            "Variable and Language conditions require operator.",
            "Invalid operator '{0}' for Language conditions. Use Equality or Inequality.",
            out op,
            out error);
    }

    /// <summary>
    /// No allowed-operator list is passed, so any member name of Operators parses;
    /// IsOperatorValidForVariableComparison narrows it later.
    /// </summary>
    private static bool TryParseVariableOperator(string operatorName, out Operators op, out string error)
    {
        return TryParseOperator(
            operatorName,
            allowedOperators: null,
            required: true,
            Operators.None,
            "Variable and Language conditions require operator.",
            "Invalid operator '{0}'.",
            out op,
            out error);
    }

    /// <summary>
    /// op starts at defaultOperator, so the blank, not-required case returns that default. Parsing
    /// ignores case, and a parse failure or a disallowed operator leaves op at None.
    /// </summary>
    private static bool TryParseOperator(
        string operatorName,
        Operators[] allowedOperators,
        bool required,
        Operators defaultOperator,
        string missingOperatorMessage,
        string invalidOperatorMessageFormat,
        out Operators op,
        out string error)
    {
        op = defaultOperator;
        error = null;

        if (string.IsNullOrWhiteSpace(operatorName))
        {
            if (required)
            {
                error = missingOperatorMessage;
                return false;
            }

            return true;
        }

        // Enum.TryParse also accepts numeric text, so such input is limited only by
        // allowedOperators or, for variables, by IsOperatorValidForVariableComparison.
        if (!Enum.TryParse(operatorName, ignoreCase: true, out op)
            || (allowedOperators != null && !allowedOperators.Contains(op)))
        {
            error = string.Format(CultureInfo.InvariantCulture, invalidOperatorMessageFormat, operatorName);
            op = Operators.None;
            return false;
        }

        return true;
    }

    /// <summary>
    /// Blank input succeeds as And. The known spellings are compared ignoring case, and anything
    /// else returns false with parsed left as And.
    /// </summary>
    private static bool TryParseAndOr(string andOr, out TriggerANDOR parsed)
    {
        parsed = TriggerANDOR.And;

        if (string.IsNullOrWhiteSpace(andOr))
        {
            return true;
        }

        if (string.Equals(andOr, "And", StringComparison.OrdinalIgnoreCase) || string.Equals(andOr, "and", StringComparison.OrdinalIgnoreCase))
        {
            parsed = TriggerANDOR.And;
            return true;
        }

        if (string.Equals(andOr, "Or", StringComparison.OrdinalIgnoreCase) || string.Equals(andOr, "or", StringComparison.OrdinalIgnoreCase))
        {
            parsed = TriggerANDOR.Or;
            return true;
        }

        return false;
    }
}
