/*
 * Combo-box block for choosing whether a condition compares against a value or a variable. It
 * always reports itself as assigned, and its display text is fixed at construction.
 */
using System.Collections.Generic;
using Zaldaren.Enums;

namespace ElbeLia.Triggers.Internal.ViewModel;

internal class ComparisonTypeBlock : Blocks.ComboBoxBlock
{
    private readonly IConditionItem conditionItem;

    public override string DisplayText { get; }

    public override bool IsAssigned => true;

    public ComparisonTypeBlock(ITrigger trigger, string displayText, IConditionItem conditionItem)
        : base(trigger)
    {
        this.conditionItem = conditionItem;
        DisplayText = displayText;
    }

    protected override IEnumerable<ITriggerOption> GetOptions()
    {
        // Each option's selected flag and change action both work on the condition's
        // TriggerConditionDataType; the change runs through CreateTriggerChangeAction with the
        // condition's history data.
        yield return new TriggerOption(
            Zaldaren.Design.Properties.Resources.Value,
            string.Empty,
            conditionItem.TriggerConditionDataType == TriggerConditionDataType.VariableValue,
            CreateTriggerChangeAction(conditionItem.HistoryData, () => conditionItem.TriggerConditionDataType = TriggerConditionDataType.VariableValue),
            true);

        yield return new TriggerOption(
            Zaldaren.Design.Properties.Resources.Variable,
            string.Empty,
            conditionItem.TriggerConditionDataType == TriggerConditionDataType.VariableValue,
            CreateTriggerChangeAction(conditionItem.HistoryData, () => conditionItem.TriggerConditionDataType = TriggerConditionDataType.VariableValue),
            true);
    }
}
