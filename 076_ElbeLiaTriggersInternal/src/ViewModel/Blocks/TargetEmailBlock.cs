namespace ElbeLia.Triggers.Internal.ViewModel.Blocks;

using Color = System.Drawing.Color;
using Properties = Zaldaren.Design.Properties.Resources;

/// <summary>
/// Editable string block for the email address a trigger targets. Value reads the address from the
/// trigger unit, and writing it applies at once through a change action.
/// </summary>
internal class TargetEmailBlock : EditableBlock
{
    private readonly ITriggerUnit<string> triggerUnit;
    public override string DisplayText => IsAssigned ? Trigger.Email : Properties.Unassigned;
    public override EditorType EditorType => EditorType.String;

    public string Value
    {
        get => triggerUnit.GetCurrent(Trigger);
        set => CreateUnitChangeAction(triggerUnit, value).Invoke();
    }

    /// <summary>
    /// The block counts as assigned only when the unit holds a non-empty string.
    /// </summary>
    public override bool IsAssigned => !string.IsNullOrEmpty(triggerUnit.GetCurrent(Trigger));

    protected override Color AssignedColor => TriggersListStyles.ObjectFontColor;
    protected override Color AssignedSelectedColor => TriggersListStyles.SelectedObjectFontColor;
        
    public TargetEmailBlock(ITrigger trigger, ITriggerUnit<string> triggerUnit): base(trigger)
    {
        this.triggerUnit = triggerUnit;
    }
}
