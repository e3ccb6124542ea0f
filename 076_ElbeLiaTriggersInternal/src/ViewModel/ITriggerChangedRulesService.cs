/*
 * BeginChange returns a cancelable operation scoped to a change to one trigger.
 */
using Zaldaren.Utility;

namespace ElbeLia.Triggers.Internal.ViewModel
{
    internal interface ITriggerChangedRulesService
    {
        ICancelableOperation BeginChange(ITrigger trigger);
    }
}
