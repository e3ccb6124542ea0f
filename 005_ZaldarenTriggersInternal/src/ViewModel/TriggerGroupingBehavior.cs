/*
 * Wraps a trigger setter so that an edit made while the view is in the matching grouping is
 * applied to every trigger in the same group, in one undoable transaction. Under any other
 * grouping the setter changes only the trigger it is given.
 */
using System;
using System.Linq;
using Zaldaren.Model;
using Trigger = Zaldaren.Design.Triggers.Trigger;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal sealed class TriggerGroupingBehavior : ITriggerModificationBehavior
    {
        private readonly ITriggerGroupManager triggerGroupManager;
        private readonly IHistory history;

        public TriggerGroupingBehavior(ITriggerGroupManager triggerGroupManager, IHistory history)
        {
            this.triggerGroupManager = triggerGroupManager;
            this.history = history;
        }

        public Action<T, ITrigger> CreateSetter<T>(
            IObjectGroupKey objectGroupKey,
            ITriggerGroupKey triggerGroupKey,
            Grouping grouping,
            Action<T, ITrigger> setAction) =>
                (value, trigger) =>
                    {
                        // The grouping is compared when the setter runs, not when it is created,
                        // so the same setter behaves differently after the grouping changes.
                        if (triggerGroupManager.Grouping == grouping)
                        {
                            using (var transaction = history.BeginTransaction(Design.Properties.Resources.ChangeTrigger))
                            {
                                SetAllTriggersInGroup(value, objectGroupKey, triggerGroupKey, setAction, transaction);
                            }
                        }
                        else
                        {
                            setAction(value, trigger);
                        }
                    };

        private void SetAllTriggersInGroup<T>(
            T value,
            IObjectGroupKey objectGroupKey,
            ITriggerGroupKey triggerGroupKey,
            Action<T, ITrigger> setAction,
            IHistoryTransaction transaction)
        {
            // Finds the object group by id and then the trigger group by key; Single throws if
            // either match is missing or appears more than once.
            var triggerItems = triggerGroupManager
                .Groups
                .Single(group => group.GroupingId.Equals(objectGroupKey.Id))
                .Groups
                .Single(group => Equals(group.TriggerGroupKey, triggerGroupKey))
                .Items;

            foreach (var triggerItem in triggerItems)
            {
                // Each trigger's owning collection is added to the transaction before that trigger
                // is changed, so all the edits undo together.
                transaction.Add(triggerItem.Trigger.LegacyITrigger.Triggers);
                setAction(value, triggerItem.Trigger);
            }
        }
    }
}
