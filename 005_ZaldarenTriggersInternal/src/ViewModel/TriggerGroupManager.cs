/*
 * Keeps the current grouping of triggers into object groups and tells listeners when it is rebuilt
 * or re-sorted. A trigger-list change, or a change of the Grouping setting, regroups everything
 * through the grouper and raises Rebuilt. A z-order change for a shape present in the current
 * groups only re-sorts the existing result and raises Sorted. The class also moves triggers to new
 * positions inside an undoable transaction and looks up each trigger's context from the latest
 * result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Zaldaren.Design;
using Zaldaren.Model;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal sealed class TriggerGroupManager : ITriggerGroupManager, IDisposable
    {
        private readonly IGrouper grouper;
        private readonly ICurrentTriggerProvider currentTriggerProvider;
        private readonly ITriggerList triggerList;
        private readonly ITriggerViewSettings triggerViewSettings;
        private readonly IHistoryProvider historyProvider;
        private readonly IShapeService shapeService;
        private readonly IWaitCursor waitCursor;
        private readonly IDisposable whenTriggersChangedSubscription;
        private readonly IDisposable whenZOrderChangedSubscription;

        /// <summary>
        /// Null until the first rebuild; readers then fall back to empty groups or a null context.
        /// </summary>
        private GroupResult groupResult;

        public event EventHandler Rebuilt;
        public event EventHandler Sorted;

        /// <summary>
        /// Backed by the view settings' default grouping. Setting the same value does nothing, and
        /// a new value regroups immediately.
        /// </summary>
        public Grouping Grouping
        {
            get { return triggerViewSettings.DefaultGrouping; }
            set
            {
                if (Grouping == value)
                {
                    return;
                }

                triggerViewSettings.DefaultGrouping = value;

                Rebuild();
            }
        }

        public IEnumerable<IObjectGroup> Groups => groupResult?.Groups ?? Enumerable.Empty<IObjectGroup>();

        public bool IsReorderEnabled => Grouping == Grouping.SourceObjectEvent;

        public TriggerGroupManager(
            IGrouper grouper,
            ICurrentTriggerProvider currentTriggerProvider,
            ITriggerList triggerList,
            ITriggerViewSettings triggerViewSettings,
            IHistoryProvider historyProvider,
            IShapeService shapeService,
            IWaitCursor waitCursor,
            TriggerEventObserver eventObserver)
        {
            this.grouper = grouper;
            this.currentTriggerProvider = currentTriggerProvider;
            this.triggerList = triggerList;
            this.triggerViewSettings = triggerViewSettings;
            this.historyProvider = historyProvider;
            this.shapeService = shapeService;
            this.waitCursor = waitCursor;

            whenTriggersChangedSubscription = triggerList.WhenTriggersChanged.Subscribe(_ => Rebuild());

            whenZOrderChangedSubscription = eventObserver
                .WhenZOrderChanged
                .Where(AnyShapeIncludedInGrouping)
                .Subscribe(_ =>
                    {
                        // Guards against a null result, although the filter already rejects events
                        // when there is no result.
                        if (groupResult == null)
                        {
                            return;
                        }

                        groupResult.Sort();
                        OnSorted();
                    });
        }

        public void Dispose()
        {
            whenZOrderChangedSubscription?.Dispose();
            whenTriggersChangedSubscription?.Dispose();
        }

        public ITriggerContext GetTriggerContext(ITrigger trigger)
        {
            // Returns null both before the first rebuild and for a trigger absent from the latest
            // result.
            if (groupResult == null ||
                !groupResult.TriggerContextDictionary.ContainsKey(trigger))
            {
                return null;
            }
            return groupResult.TriggerContextDictionary[trigger];
        }

        public void MoveTrigger(ITriggerItem triggerItem, ITriggerItem nextTrigger)
        {
            using (triggerList.BeginUpdate())
            {
                using (var transaction = historyProvider.History.BeginTransaction(Zaldaren.Design.Properties.Resources.TriggerOrderChange))
                {
                    // The current provider's trigger collection is recorded in the transaction so
                    // that the index change can be undone.
                    transaction.Add(currentTriggerProvider.LegacyProvider.Triggers);

                    // The index is set to the next item's index, or to the owner's count when
                    // there is no next item, e.g. 5 for an owner holding five triggers.
                    if (nextTrigger != null)
                    {
                        triggerItem.Trigger.LegacyTrigger.Index = nextTrigger.Trigger.LegacyTrigger.Index;
                    }
                    else
                    {
                        triggerItem.Trigger.LegacyTrigger.Index = triggerItem.Trigger.LegacyTrigger.Owner.Count;
                    }
                }
            }
        }

        private bool AnyShapeIncludedInGrouping(IEnumerable<Shape> shapes) =>
            shapes
                .Select(shape => shape.Guid)
                .Any(shapeGuid =>
                        {
                            // Compared with true because the null-conditional yields null when
                            // there is no result, and that case then counts as not included.
                            return groupResult?.Groups.Any(group => group.HasObject(shapeGuid)) == true;
                        });

        private void Rebuild()
        {
            // The shape cache and the wait cursor are held through both the regrouping and the
            // Rebuilt notification, then released in reverse order.
            using (shapeService.BeginCache())
            {
                using (waitCursor.Show())
                {
                    groupResult = grouper.Group(Grouping);
                    OnRebuilt();
                }
            }
        }

        private void OnRebuilt()
        {
            Rebuilt?.Invoke(this, EventArgs.Empty);
        }

        private void OnSorted()
        {
            Sorted?.Invoke(this, EventArgs.Empty);
        }
    }
}
