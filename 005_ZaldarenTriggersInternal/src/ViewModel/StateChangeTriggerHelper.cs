/*
 * Helpers for the include and exclude wording of state-change triggers.
 */
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.Triggers.UI;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal static class StateChangeTriggerHelper
    {
        /// <summary>
        /// True only for at most one state object with Includes; for example, two objects with
        /// Includes give false.
        /// </summary>
        public static bool IsNotLogicFlipped(ITrigger trigger)
        {
            return trigger.StatesObjectsGuids.Count <= 1 && trigger.StateInclude == TriggerWizardInclude.Includes;
        }

        public static TriggerWizardAreNot FlipValue(TriggerWizardAreNot value)
        {
            // Any value other than Not maps to Not.
            return value == TriggerWizardAreNot.Not ? TriggerWizardAreNot.Are : TriggerWizardAreNot.Not;
        }
    }
}
