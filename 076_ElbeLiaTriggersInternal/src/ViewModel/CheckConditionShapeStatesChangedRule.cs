/*
 * State-cleanup rule run on trigger changes; it has the legacy trigger recheck its condition shape
 * states.
 */
namespace ElbeLia.Triggers.Internal.ViewModel;

internal sealed class CheckConditionShapeStatesChangedRule : ITriggerChangedRule
{
    public RuleGroup Group => RuleGroup.StateCleanup;

    public void Apply(ITrigger trigger)
    {
        trigger.LegacyTrigger.CheckConditionShapeStates();
    }
}
