/*
 * Combo-box block for picking one of the slide's timeline cue points as the trigger's time. The
 * label and the assigned state read the trigger's TriggerTime only when it is a
 * CuePointTriggerTime, so any other kind of time reads as unassigned. Options come from turning
 * each cue point into a trigger time and comparing it with the unit's current value.
 */
using System.Linq;
using Zaldaren.Design;

namespace ElbeLia.Triggers.Internal.ViewModel.Blocks;

using System.Collections.Generic;
using Color = System.Drawing.Color;
using Properties = Zaldaren.Design.Properties.Resources;
using PanelResources = ElbeLia.Triggers.Properties.PanelResources;

internal sealed class SourceTimelineCuePointBlock : ComboBoxBlock
{
    private readonly ITriggerUnit<ITriggerTime> triggerUnit;

    public override string DisplayText
    {
        get
        {
            if (!IsAssigned)
            {
                return Properties.Unassigned;
            }

            // Time is divided by 1000 before formatting, so a stored 2500 shows as 2.5 next to the
            // cue point id.
            return string.Format(PanelResources.CuePointDisplayText, this.CuePointTriggerTime.CuePointId, this.CuePointTriggerTime.Time / 1000d);
        }
    }

    public override bool IsAssigned => this.CuePointTriggerTime?.IsAssigned ?? false;

    private CuePointTriggerTime CuePointTriggerTime => Trigger.TriggerTime as CuePointTriggerTime;
    protected override Color AssignedColor => TriggersListStyles.ValueFontColor;
    protected override Color AssignedSelectedColor => TriggersListStyles.SelectedValueFontColor;
    public SourceTimelineCuePointBlock(ITrigger trigger, ITriggerUnit<ITriggerTime> triggerUnit) : base(trigger)
    {
        this.triggerUnit = triggerUnit;
    }

    protected override IEnumerable<ITriggerOption> GetOptions()
    {
        var options = Trigger.Slide.TimelineCuePoints.Select(timelineCuePoint =>
        {
            // Selection depends on Equals between this newly created trigger time and the unit's
            // current one.
            var triggerTime = TriggerTimeFactory.Create(timelineCuePoint);
            return new TriggerOption(
                timelineCuePoint.ToString(),
                string.Empty,
                triggerTime.Equals(triggerUnit.GetCurrent(Trigger)),
                CreateUnitChangeAction(triggerUnit, triggerTime));
        });
            
        // Choosing the unassigned entry stores CuePointTriggerTime.Unassigned through the same
        // unit.
        return PrependUnassignedOption(triggerUnit, CuePointTriggerTime.Unassigned, options);
    }
}
