/*
 * Builds the text for a seek-timeline action: a panel sentence, an action line carrying the else
 * flag, a time line and a target layer line. Start and end of timeline need no time value, so both
 * local functions return parameterless wording for them. Every other time type chooses its wording
 * by type.
 */
using Zaldaren.Design.Triggers;
using ElbeLia.Triggers.Internal.ViewModel.Blocks;
using ElbeLia.Triggers.Properties;

namespace ElbeLia.Triggers.Internal.ViewModel.TextFactories;

internal sealed class SeekTimelineTriggerTextFactory : ITriggerTextFactory
{
    public ITriggerText Create(ITrigger trigger)
    {
        var timeType = trigger.GetTimeType();
        var timeTypeHasParameter = (timeType != SeekTimeType.StartOfTimeline && timeType != SeekTimeType.EndOfTimeline);

        string GetWizardActionLine()
        {
            // For start or end of timeline, the time line shows only the type choice.
            if (!timeTypeHasParameter) return WizardResources.seektimetype;
            switch (timeType)
            {
                case SeekTimeType.Time:
                    return WizardResources.SeekTimelineToTime;
                case SeekTimeType.Relative:
                    return WizardResources.SeekTimelineToTime;
                // Any time type other than start, end, Time or Relative falls here and uses the
                // minutes-and-seconds wording.
                default:
                    return WizardResources.SeekTimelineToTimeMinutesSeconds;
            }
        }

        string GetPanelActionLine()
        {
            if (!timeTypeHasParameter) return PanelResources.SeekTimelineToTimeSingleAction;
            switch (timeType)
            {
                case SeekTimeType.Time:
                    return PanelResources.SeekTimelineToTime;
                case SeekTimeType.Relative:
                    return PanelResources.SeekTimelineRelativeToTime;
                default:
                    return PanelResources.SeekTimelineToTimeMinutesSeconds;
            }
        }

        var actionLine = new TriggerWizardLineText(GetWizardActionLine(), WizardResources.TriggerWizardTime, string.Empty);

        var targetLayerLine = new TriggerWizardLineText(WizardResources.on_target, Zaldaren.Design.Properties.Resources.Layer, ExampleText.ThisLayer);

        // The else flag reaches both the panel sentence, through AddElseToFullActionText, and the
        // action line.
        return new TriggerText(
            TriggerTextProvider.AddElseToFullActionText(GetPanelActionLine(), trigger.IsElseActionTrigger),
            new ActionTriggerWizardLineText(WizardResources.SeekTimelineAction, trigger.IsElseActionTrigger),
            [actionLine, targetLayerLine]);
    }
}
