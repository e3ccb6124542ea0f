/*
 * Holds back trigger-changed rules until an edit finishes. BeginChange keeps one operation per
 * trigger, and a nested call for the same trigger gets a child of that operation. When the
 * operation finishes, its entry is removed, and unless it was cancelled, every rule is applied to
 * the trigger in group order.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace ElbeLia.Triggers.Internal.ViewModel
{
    using System.Linq;
    using Zaldaren.Utility;

    internal sealed class TriggerChangedRulesService : ITriggerChangedRulesService
    {
        private readonly IEnumerable<ITriggerChangedRule> unitRules;
        private readonly ConcurrentDictionary<ITrigger, CancelableOperation> deferredTriggers;

        private readonly object syncObject = new object();

        public TriggerChangedRulesService(IEnumerable<ITriggerChangedRule> unitRules)
        {
            // Sorted once by Group and copied to a list; OrderBy is stable, so rules in the same
            // group keep their input order.
            this.unitRules = unitRules.OrderBy(rule => rule.Group).ToList();
            deferredTriggers = new ConcurrentDictionary<ITrigger, CancelableOperation>();
        }

        public ICancelableOperation BeginChange(ITrigger trigger)
        {
            lock (syncObject)
            {
                // The lock makes the lookup and insert one step, so two callers cannot both create
                // an operation for the same trigger.
                if (deferredTriggers.TryGetValue(trigger, out var operation))
                {
                    return operation.GetChildOperation();
                }

                var cancelableOperation = new CancelableOperation(cancelled =>
                {
                    // Removed before the rules run, whether or not the operation was cancelled, so
                    // the next BeginChange starts a fresh operation.
                    deferredTriggers.TryRemove(trigger, out _);

                    if (cancelled) return;

                    ChangeComplete(trigger);
                });

                return deferredTriggers[trigger] = cancelableOperation;
            }
        }

        private void ChangeComplete(ITrigger trigger)
        {
            foreach (var rule in unitRules)
            {
                rule.Apply(trigger);
            }
        }
    }
}
