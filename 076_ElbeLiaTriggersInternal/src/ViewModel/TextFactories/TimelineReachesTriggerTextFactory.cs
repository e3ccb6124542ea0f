/*
 * Builds text for a trigger that fires when the timeline reaches a point, with an event line, a
 * time-type line and a time line. Three helpers each check whether TriggerTime is a
 * CuePointTriggerTime. Cue points get cue-point wording and title. Any other time, including null,
 * gets minutes-and-seconds wording and the plain time title.
 */
using Zaldaren.Design;
using ElbeLia.Triggers.Properties;

namespace ElbeLia.Triggers.Internal.ViewModel.TextFactories;

internal sealed class TimelineReachesTriggerTextFactory : ITriggerTextFactory
{
    public ITriggerText Create(ITrigger trigger)
    {
        var panelText = GetPanelText(trigger);
        var timeText = GetTimeText(trigger);
        var timeTitle = GetTimeTitle(trigger);
        return new TriggerText(panelText,
            new EventTriggerWizardLineText(WizardResources.TimelineReachesEvent),
            new TriggerWizardLineText(WizardResources.TimeType, Properties.Resources.TimeType,
                string.Empty),
            new TriggerWizardLineText(timeText, timeTitle, Properties.Resources.PlusCuePoint));
    }

    private static string GetPanelText(ITrigger trigger)
    {
        if (trigger.TriggerTime is CuePointTriggerTime) return Zaldaren.Design.Properties.Resources.TimelineReachesCuePoint;
        return Zaldaren.Design.Properties.Resources.TimelineReachesTimeMinutesSeconds;
    }

    private static string GetTimeText(ITrigger trigger)
    {
        if (trigger.TriggerTime is CuePointTriggerTime) return WizardResources.Time;
        return WizardResources.TimeMinutesSeconds;
    }

    private static string GetTimeTitle(ITrigger trigger)
    {
        if (trigger.TriggerTime is CuePointTriggerTime) return Zaldaren.Design.Properties.Resources.TriggerCuePoint;
        return WizardResources.TriggerWizardTime;
    }
}
