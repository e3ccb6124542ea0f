/*
 * Rule in the StateCleanup group that, for a set-shape-state action, makes sure the target shape
 * carries the named state.
 */
using Zaldaren.Design.Triggers;

namespace ElbeLia.Triggers.Internal.ViewModel
{
    internal sealed class TargetShapeStateChangedRule : ITriggerChangedRule
    {
        public RuleGroup Group => RuleGroup.StateCleanup;

        public void Apply(ITrigger trigger)
        {
            // Other actions, and a null or empty state name, leave the shape untouched.
            if (trigger.Action != Action.changeShapeState || string.IsNullOrEmpty(trigger.SetShapeStateName))
            {
                return;
            }

            var targetShape = trigger.FindShape(trigger.Data.SetShapeStateGuid);
            // A missing shape or legacy shape is skipped silently.
            targetShape?.LegacyShape?.AddStateIfNeeded(trigger.SetShapeStateName);
        }
    }
}
