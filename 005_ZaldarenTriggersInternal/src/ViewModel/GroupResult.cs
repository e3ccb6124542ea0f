/*
 * Holds the outcome of a grouping pass: the object groups, kept sorted, and a read-only lookup
 * from each trigger to its context. The constructor keys contexts by their item's trigger, so two
 * contexts for one trigger make ToDictionary throw.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal sealed class GroupResult
    {
        public IReadOnlyDictionary<ITrigger, ITriggerContext> TriggerContextDictionary { get; }

        public IEnumerable<IObjectGroup> Groups { get; private set; }

        public GroupResult(IEnumerable<ITriggerContext> groupings, IEnumerable<IObjectGroup> groups, IEnumerable<ITrigger> triggers)
        {
            Groups = groups;
            TriggerContextDictionary = new ReadOnlyDictionary<ITrigger, ITriggerContext>(
                groupings.ToDictionary(triggerGrouping => triggerGrouping.TriggerItem.Trigger));

            Sort();
        }

        public void Sort()
        {
            List<IObjectGroup> list = Groups.ToList();
            list.Sort();
            Groups = list;
        }
    }
}
