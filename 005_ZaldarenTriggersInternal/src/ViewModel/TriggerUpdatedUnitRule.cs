/*
 * When applied, reports the trigger's legacy trigger to the current project as added and marks the
 * project dirty; it belongs to the Events rule group.
 */
using Zaldaren.Design;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal sealed class TriggerUpdatedUnitRule : ITriggerUnitRule
    {
        public RuleGroup Group
        {
            get { return RuleGroup.Events; }
        }

        public void Apply(ITrigger trigger)
        {
            ProjectFile.Current.NotifyTriggerAdded(trigger.LegacyTrigger);
            ProjectFile.Current.MakeDirty(false);
        }
    }
}
