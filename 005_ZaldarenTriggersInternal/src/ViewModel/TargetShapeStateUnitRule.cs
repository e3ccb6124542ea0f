/*
 * In the state-cleanup group, makes sure the state that a SetState trigger assigns exists on its
 * target shape. Other actions and targets that cannot be found are skipped.
 */
using Zaldaren.Design.Triggers;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal sealed class TargetShapeStateUnitRule : ITriggerUnitRule
    {
        public RuleGroup Group => RuleGroup.StateCleanup;

        public void Apply(ITrigger trigger)
        {
            if (trigger.Action != Design.Triggers.Action.SetState)
            {
                return;
            }
            if (!(trigger.FindShape(trigger.Data.SetShapeStateGuid)?.LegacyShape is Design.Shape dest))
            {
                return;
            }
            ((Design.IShapeStates)dest).AddStateIfNeeded(trigger.SetShapeStateName);
        }
    }
}
