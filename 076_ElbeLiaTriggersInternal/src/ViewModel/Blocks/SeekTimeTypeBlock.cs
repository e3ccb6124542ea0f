/*
 * Shows and changes how a seek trigger picks its target: a fixed time, a cue point, a relative
 * jump, or the start or end of the timeline. The label comes from SeekTimelineHelper.GetTimeType,
 * so it follows the same priority rules as the other seek blocks. Choosing an option stores the
 * matching SeekTimeType through the trigger unit.
 */
using System;
using System.Collections.Generic;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using ElbeLia.Triggers.Properties;

namespace ElbeLia.Triggers.Internal.ViewModel.Blocks;

internal sealed class SeekTimeTypeBlock(ITrigger trigger, ITriggerUnit<SeekTimeType> triggerUnit, bool isWizard)
    : ComboBoxBlock(trigger) {

    public override string DisplayText {
        get {
            switch (SeekTimelineHelper.GetTimeType(Trigger)) {
                case SeekTimeType.Cuepoint:
                    return ElbeLia.Triggers.Properties.PanelResources.cue_point;
                case SeekTimeType.Relative: {
                    // The wizard shows one combined forward/backward label. Elsewhere the sign of
                    // the stored offset decides, and zero counts as forward.
                    if (isWizard) {
                        return ElbeLia.Triggers.Properties.Resources.forward_Slash_backward;
                    }

                    if (Trigger.SeekTimelineData.RelativeTime >= 0) {
                        return ElbeLia.Triggers.Properties.Resources.forward;
                    }

                    if (Trigger.SeekTimelineData.RelativeTime < 0) {
                        return ElbeLia.Triggers.Properties.Resources.backward;
                    }

                    break;
                }
                case SeekTimeType.Time:
                    return PanelResources.time;
                case SeekTimeType.StartOfTimeline:
                    return PanelResources.start_of_timeline;
                case SeekTimeType.EndOfTimeline:
                    return PanelResources.end_of_timeline;
            }
            // Reached for a time type the switch does not list, or for a NaN relative offset. NaN
            // fails both sign checks and falls through to the break.
            throw new NotImplementedException();
        }
    }

    public override bool IsAssigned => true;

    protected override IEnumerable<ITriggerOption> GetOptions() {
        // The type is read once when enumeration starts. Options come in a fixed order: time, cue
        // point, forward/backward, start, end.
        SeekTimeType timeType = SeekTimelineHelper.GetTimeType(Trigger);
        string relativeTargetCategory = string.Empty;
        yield return new TriggerOption(
            WizardResources.TriggerWizardTime, string.Empty,
            isSelected: timeType == SeekTimeType.Time,
            selectedAction: CreateUnitChangeAction(triggerUnit, SeekTimeType.Time));

        yield return new TriggerOption(Zaldaren.Design.Properties.Resources.TriggerCuePoint, string.Empty,
            isSelected: timeType == SeekTimeType.Cuepoint,
            selectedAction: CreateUnitChangeAction(triggerUnit, SeekTimeType.Cuepoint));

        // Selection here tests UseRelativeTime directly. This agrees with timeType being Relative,
        // because GetTimeType checks that flag first.
        yield return new TriggerOption(ElbeLia.Triggers.Properties.Resources.ForwardSlashBackward, string.Empty,
            isSelected: Trigger.SeekTimelineData.UseRelativeTime,
            selectedAction: CreateUnitChangeAction(triggerUnit, SeekTimeType.Relative));

        yield return new TriggerOption(WizardResources.Start_of_timeline, relativeTargetCategory,
            isSelected: timeType == SeekTimeType.StartOfTimeline,
            selectedAction: CreateUnitChangeAction(triggerUnit, SeekTimeType.StartOfTimeline));
        
        yield return new TriggerOption(WizardResources.End_of_timeline, relativeTargetCategory,
            isSelected: timeType == SeekTimeType.EndOfTimeline,
            selectedAction: CreateUnitChangeAction(triggerUnit, SeekTimeType.EndOfTimeline));
    }
}
