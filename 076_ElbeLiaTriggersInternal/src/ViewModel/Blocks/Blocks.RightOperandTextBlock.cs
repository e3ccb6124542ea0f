/*
 * Edits a condition's right-hand text value, stored in Value1, through a string editor.
 */
namespace ElbeLia.Triggers.Internal.ViewModel.Blocks;

using System.Drawing;
using Zaldaren.Design.Properties;
using static ElbeLia.Triggers.Internal.ViewModel.TriggersListStyles;

internal sealed class RightOperandTextBlock(ITrigger trigger, IConditionItem condition)
    : EditableBlock(trigger), IValueBlock<string>
{
    private readonly IConditionItem condition = condition;

    /// <summary>
    /// A null or empty value shows the TriggerBlank text, while Value still returns the raw Value1.
    /// </summary>
    public override string DisplayText => string.IsNullOrEmpty(this.condition.Value1) ? Resources.TriggerBlank : this.condition.Value1;

    public override EditorType EditorType => EditorType.String;

    public string Value
    {
        get => this.condition.Value1;
        // Each write goes through CreateTriggerChangeAction with the condition's HistoryData and
        // runs at once.
        set => this.CreateTriggerChangeAction(this.condition.HistoryData, () => this.condition.Value1 = value).Invoke();
    }

    public override bool IsAssigned => true;
    protected override Color AssignedColor => ValueFontColor;
    protected override Color AssignedSelectedColor => SelectedValueFontColor;
}
