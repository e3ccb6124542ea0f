/*
 * An edit-completed rule that transfers a trigger to its wrapper owner, unless the owner already
 * holds its legacy trigger or the trigger is an else-action trigger.
 */
using Zaldaren.Design.Triggers;

namespace ElbeLia.Triggers.Internal.ViewModel;

internal sealed class SetOwnerChangedRule : ITriggerChangedRule {
	public RuleGroup Group => RuleGroup.EditCompleted;

	public void Apply(ITrigger trigger) {
		if (trigger.WrapperOwner.Triggers.Contains(trigger.LegacyTrigger)) {
			return;
		}

		if (trigger.IsElseActionTrigger) {
			return;
		}

		trigger.TransferOwnership(trigger.WrapperOwner);
	}
}
