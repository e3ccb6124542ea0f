using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;

namespace ElbeLia.AI.Chat.ProjectModel.Triggers;

/// <summary>
/// What an adjust-variable trigger does to its variable: the operator and the one value it uses,
/// which is another variable, a literal of the variable's type, or a random number between two
/// bounds.
/// </summary>
internal sealed class AdjustVariableDataModel
{
    [Description("How the variable is changed, an operator name such as Assignment.")]
    public Operators? VariableOperator { get; init; }

    [Description("Variable id from variables[] whose value is used. Leave the literal values out when set.")]
    public string? ValueVariableId { get; init; }

    [Description("The value for String variables.")]
    public string? StringValue { get; init; }

    [Description("The value for Number variables.")]
    public double? NumberValue { get; init; }

    [Description("The value for Boolean variables.")]
    public bool? BoolValue { get; init; }

    [Description("For Number variables: use a random whole number between randomMin and randomMax.")]
    public bool? UseRandom { get; init; }

    [Description("The smallest random number when useRandom is true.")]
    public int? RandomMin { get; init; }

    [Description("The largest random number when useRandom is true.")]
    public int? RandomMax { get; init; }

    public AdjustVariableDataModel() { }

    public AdjustVariableDataModel(ITriggerData data, IVariables? variables)
    {
        VariableOperator = data.VariableOperator;

        // The trigger uses one value source; the others stay null.
        if (data.UseVariable1 && data.Variable1Guid != Guid.Empty)
        {
            ValueVariableId = VariableContextIdHelper.GetContextId(data.Variable1Guid, variables);
            return;
        }

        if (data.UseRandom)
        {
            UseRandom = true;
            RandomMin = data.RandomMin;
            RandomMax = data.RandomMax;
            return;
        }

        switch (variables?.Find(data.VariableGuid)?.VariableDataType)
        {
            case VariableDataType.Boolean:
                BoolValue = string.IsNullOrEmpty(data.BoolValue)
                    ? null
                    : string.Equals(data.BoolValue, bool.TrueString, StringComparison.OrdinalIgnoreCase);
                break;
            case VariableDataType.Number:
                NumberValue = double.TryParse(data.VariableValue1, NumberStyles.Float, CultureInfo.InvariantCulture, out var number)
                    ? number
                    : null;
                break;
            default:
                StringValue = data.VariableValue1;
                break;
        }
    }

    internal bool HasApplicableChanges() =>
        VariableOperator.HasValue
        || ValueVariableId != null
        || StringValue != null
        || NumberValue.HasValue
        || BoolValue.HasValue
        || UseRandom.HasValue
        || RandomMin.HasValue
        || RandomMax.HasValue;

    /// <summary>
    /// True when more than one value source is given (another variable, a literal, random).
    /// </summary>
    internal bool HasConflictingValueFields() =>
        new[]
        {
            !string.IsNullOrEmpty(ValueVariableId),
            StringValue != null,
            NumberValue.HasValue,
            BoolValue.HasValue,
            UseRandom == true
        }.Count(isSet => isSet) > 1;

    /// <summary>
    /// The later update's fields win where it sets them.
    /// </summary>
    internal AdjustVariableDataModel MergeWith(AdjustVariableDataModel? later) =>
        later == null
            ? this
            : new AdjustVariableDataModel
            {
                VariableOperator = later.VariableOperator ?? VariableOperator,
                ValueVariableId = later.ValueVariableId ?? ValueVariableId,
                StringValue = later.StringValue ?? StringValue,
                NumberValue = later.NumberValue ?? NumberValue,
                BoolValue = later.BoolValue ?? BoolValue,
                UseRandom = later.UseRandom ?? UseRandom,
                RandomMin = later.RandomMin ?? RandomMin,
                RandomMax = later.RandomMax ?? RandomMax
            };
}
