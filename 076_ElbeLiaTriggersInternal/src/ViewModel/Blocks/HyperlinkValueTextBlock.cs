/*
 * Edits a trigger's string value through a text editor, reading and writing it via the trigger
 * unit. A null, empty or whitespace-only value counts as unassigned and is shown as the Unassigned
 * text.
 */
using Zaldaren.Design.Properties;

namespace ElbeLia.Triggers.Internal.ViewModel.Blocks;

internal sealed class HyperlinkValueTextBlock(ITrigger trigger, ITriggerUnit<string> triggerUnit) : EditableBlock(trigger), IValueBlock<string>
{
    public override string DisplayText => IsAssigned ? Value : Zaldaren.Design.Properties.Resources.Unassigned;
    public override EditorType EditorType => EditorType.String;
    public override bool IsAssigned => !string.IsNullOrWhiteSpace(Value);
    /// <summary>
    /// The setter builds the unit change action and invokes it at once, so every assignment goes
    /// through that action.
    /// </summary>
    public string Value { get => triggerUnit.GetCurrent(Trigger); set => this.CreateUnitChangeAction(triggerUnit, value).Invoke(); }
}
