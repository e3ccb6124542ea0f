/*
 * Small helpers for the negated wording of state-change triggers.
 */
using Zaldaren.Enums;

namespace ElbeLia.Triggers.Internal.ViewModel
{
	internal static class StateChangeTriggerHelper
	{
		public static bool IsNotLogicFlipped(ITrigger trigger)
		{
			// True only when at most one state object is chosen and the include mode is
			// includeAnyOf.
			return trigger.StatesObjectsGuids.Count <= 1 && trigger.StateInclude == TriggerWizardInclude.includeAnyOf;
		}

		public static TriggerWizardAreNot FlipValue(TriggerWizardAreNot value)
		{
			// Toggles IsAre to IsAreNot; any other value becomes IsAre.
			return value == TriggerWizardAreNot.IsAre ? TriggerWizardAreNot.IsAreNot : TriggerWizardAreNot.IsAre;
		}
	}
}
