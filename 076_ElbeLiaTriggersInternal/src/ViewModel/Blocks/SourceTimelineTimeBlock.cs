/*
 * Numeric editor block for a trigger time in seconds. It reads the current time only when it is a
 * TimeTriggerTime, and it passes seconds through the base class's GetDisplayText, GetMaximum,
 * GetValue and GetSetterValue. Setting Value stores a time built by TriggerTimeFactory.CreateTime
 * through the trigger unit.
 */
using Color = System.Drawing.Color;

namespace ElbeLia.Triggers.Internal.ViewModel.Blocks;

using Properties = Zaldaren.Design.Properties.Resources;

internal sealed class SourceTimelineTimeBlock : TimeBlockBase, INumericEditorBlock
{
    private readonly ITriggerUnit<ITriggerTime> triggerUnit;
    public override string DisplayText => IsAssigned ? GetDisplayText(TriggerTime.TimeSeconds) : Properties.Unassigned;
    public override EditorType EditorType => EditorType.Numeric;

    public double Minimum => 0d;
    /// <summary>
    /// With no time-based current value, the maximum is worked out from 0 seconds.
    /// </summary>
    public double Maximum => GetMaximum((triggerUnit.GetCurrent(Trigger) as TimeTriggerTime)?.TimeSeconds ?? 0d);

    public double Value
    {
        // An unassigned time, or a time of another kind, reads as 0 in the editor.
        get => triggerUnit.GetCurrent(Trigger) is TimeTriggerTime { IsAssigned: true } triggerTime
            ? GetValue(triggerTime.TimeSeconds)
            : 0;
        set
        {
            if (triggerUnit.GetCurrent(Trigger) is TimeTriggerTime triggerTime)
            {
                // The entered value is adjusted only when a time-based value already exists.
                // Otherwise it is stored as entered.
                value = GetSetterValue(value, triggerTime.TimeSeconds);
            }
            
            CreateUnitChangeAction(triggerUnit, TriggerTimeFactory.CreateTime(value)).Invoke();
        }
    }

    public override bool IsAssigned => TriggerTime?.IsAssigned ?? false;

    protected override Color AssignedColor => TriggersListStyles.ValueFontColor;
    protected override Color AssignedSelectedColor => TriggersListStyles.SelectedValueFontColor;
        
    private TimeTriggerTime TriggerTime => Trigger.TriggerTime as TimeTriggerTime;

    public SourceTimelineTimeBlock(ITrigger trigger, ITriggerUnit<ITriggerTime> triggerUnit, TimeUnit timeUnit = TimeUnit.None) : base(trigger, timeUnit)
    {
        this.triggerUnit = triggerUnit;
    }
}
