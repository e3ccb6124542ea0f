/*
 * Builds the wizard display text for a timeline-reaches trigger. The text is a title, an event
 * line and two parameter lines. The label of the second parameter line switches between a
 * cue-point caption and a time caption, depending on whether the trigger's cue point is valid.
 */
using Zaldaren.Triggers.Properties;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal sealed class TimelineReachesTriggerTextFactory : ITriggerTextFactory
    {
        public ITriggerText Create(ITrigger trigger, Grouping grouping) =>
            new TriggerText(
                Design.Properties.Resources.TimelineReaches,
                new EventTriggerWizardLineText(WizardResources.TimelineReachesEvent),
                new[]
                {
                    new TriggerWizardLineText(
                        WizardResources.TimeType,
                        Resources.TimeType,
                        Resources.PlusType),

                    new TriggerWizardLineText(
                        WizardResources.Time,
                        GetTimeTitle(trigger),
                        string.Empty)
                });

        private static string GetTimeTitle(ITrigger trigger)
        {
            // A trigger without a valid cue point is labelled as a plain time rather than a cue
            // point.
            if (!trigger.IsCuePointValid)
            {
                return Design.Properties.Resources.TriggerTime;
            }
            return Design.Properties.Resources.TriggerCuePoint;
        }
    }
}
