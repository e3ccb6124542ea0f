/*
 * Shows a trigger's name as a bold, editable string block, reading and writing it through a string
 * trigger unit.
 */
namespace ElbeLia.Triggers.Internal.ViewModel.Blocks;

internal sealed class TriggerNameTextBlock : EditableBlock, IValueBlock<string>
{
    private readonly ITriggerUnit<string> triggerUnit;

    public override string DisplayText => Value;

    public override EditorType EditorType => EditorType.String;

    public override bool IsAssigned => true;

    public override FontStyle FontStyle => FontStyle.Bold;

    public string Value
    {
        get => triggerUnit.GetCurrent(Trigger);
        // Setting Value builds the unit change action and invokes it at once, so each assignment
        // is applied immediately.
        set => CreateUnitChangeAction(triggerUnit, value)();
    }

    public TriggerNameTextBlock(ITrigger trigger, ITriggerUnit<string> triggerUnit)
        : base(trigger) => this.triggerUnit = triggerUnit;
}
