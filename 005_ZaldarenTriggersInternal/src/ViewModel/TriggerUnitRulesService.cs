/*
 * Applies every unit rule to a trigger in ascending Group order. Defer suspends Apply for one
 * trigger until the returned disposable is disposed. On disposal the rules run once, unless the
 * cancel callback returns true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using Zaldaren.Collections.Generic;
using JetBrains.Annotations;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal sealed class TriggerUnitRulesService : ITriggerUnitRulesService
    {
        private readonly IList<ITrigger> deferredTiggers;
        [NotNull] private readonly IEnumerable<ITriggerUnitRule> unitRules;

        public TriggerUnitRulesService([NotNull] IEnumerable<ITriggerUnitRule> unitRules)
        {
            // OrderBy is stable, so rules in the same Group keep their given order; ToList fixes
            // the set at construction.
            this.unitRules = unitRules
                .OrderBy(rule => rule.Group)
                .ToList();
            deferredTiggers = new List<ITrigger>();
        }

        public void Apply([NotNull] ITrigger trigger)
        {
            // A deferred trigger is skipped silently; the rules run later when its deferral is
            // disposed.
            if (deferredTiggers.Contains(trigger))
            {
                return;
            }

            unitRules.ForEach(rule => rule.Apply(trigger));
        }

        public IDisposable Defer(ITrigger trigger, Func<bool> cancel)
        {
            if (deferredTiggers.Contains(trigger))
            {
                // A second Defer for a trigger whose deferral is still pending throws.
                throw new InvalidOperationException("Deferral re-entrancy has not been implemented");
            }               
            
            deferredTiggers.Add(trigger);
            // Rx's Disposable.Create runs this action on the first Dispose only.
            return Disposable.Create(() =>
            {
                deferredTiggers.Remove(trigger);

                // Cancel is checked at disposal time. True clears every pending deferral, not just
                // this one, so Apply stops skipping those triggers at once.
                if (cancel())
                {
                    deferredTiggers.Clear();
                    return;
                }

                Apply(trigger);
            });
        }
    }
}
