/*
 * Turns the wrapped triggers into a two-level tree for the trigger view. Each trigger becomes an
 * ITriggerLines for the chosen grouping. Lines are bucketed by object group key, then by trigger
 * group key within each bucket, and the factories build items, trigger groups and object groups
 * from those buckets. Once materialised, every object group shares one sibling list of all groups,
 * and a flat context per item lets GroupResult map each trigger back to its place.
 */
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Triggers.Internal.ViewModel.TriggerItems;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal sealed class Grouper : IGrouper
    {
        private readonly ITriggerList triggerList;
        private readonly TriggerLines.Factory triggerLinesFactory;
        private readonly TriggerGroup.Factory triggerGroupFactory;
        private readonly ObjectGroup.Factory objectGroupFactory;
        private readonly TriggerItem.Factory triggerItemFactory;

        public Grouper(ITriggerList triggerList, TriggerLines.Factory triggerLinesFactory,
            TriggerGroup.Factory triggerGroupFactory, ObjectGroup.Factory objectGroupFactory,
            TriggerItem.Factory triggerItemFactory)
        {
            this.triggerList = triggerList;
            this.triggerLinesFactory = triggerLinesFactory;
            this.triggerGroupFactory = triggerGroupFactory;
            this.objectGroupFactory = objectGroupFactory;
            this.triggerItemFactory = triggerItemFactory;
        }

        public GroupResult Group(Grouping grouping)
        {
            List<ITrigger> triggers = triggerList.GetWrappedTriggers().ToList();
            List<ITriggerLines> lines = triggers.Select(trigger => triggerLinesFactory(trigger, grouping)).ToList();
            // Each object group receives this shared sibling list, which is filled with the
            // materialised groups below.
            var siblings = new List<IObjectGroup>();
            IEnumerable<IObjectGroup> groups = null;
            groups = lines
                .GroupBy(lines1 => lines1.ObjectGroupKey)
                .Select(objectGroup =>
                {
                    List<ITriggerGroup> triggerGroups = objectGroup.GroupBy(lines1 => lines1.TriggerGroupKey)
                        .Select(linesGroup => CreateTriggerGroup(grouping, linesGroup)).ToList();
                    return objectGroupFactory(objectGroup.Key, triggerGroups, grouping, siblings);
                })
                .AsParallel();
            // Materialising here runs each factory once. Enumerating the lazy query again would
            // build new group objects, so siblings, contexts and Groups would no longer share the
            // same instances.
            groups = groups.ToList();
            // Filled only after every group exists, so a group can see its siblings only once all
            // of them are built.
            siblings.AddRange(groups);
            
            return new GroupResult(CreateTriggerContexts(groups), groups, triggers);
        }

        private ITriggerGroup CreateTriggerGroup(Grouping grouping, IGrouping<ITriggerGroupKey, ITriggerLines> linesGroup)
        {
            // The header lines come from the first lines in the bucket: the full event for
            // ObjectEvent grouping, otherwise the full action.
            IReadOnlyList<ILineItem> eventDescriptors = grouping == Grouping.ObjectEvent
                ? linesGroup.First().CreateFullEvent(0)
                : linesGroup.First().CreateFullAction(0);
            List<ITriggerLines> triggerGroupings = linesGroup.ToList();
            // Move arrows appear only in SourceObjectEvent grouping, and each end loses one. With
            // three items, index 0 gets only down, index 1 both, and index 2 only up.
            var showArrows = grouping == Grouping.SourceObjectEvent;
            IEnumerable<ITriggerItem> eventUnits = triggerGroupings.Select((triggerLines, index) =>
            {
                var showMoveUp = showArrows && index != 0;
                var showMoveDown = showArrows && index < linesGroup.Count() - 1;
                return triggerItemFactory(triggerLines, grouping, showMoveUp, showMoveDown);
            });
            // ToList runs the item factory once per lines object before the trigger group receives
            // the items.
            return triggerGroupFactory(linesGroup.Key, eventDescriptors, eventUnits.ToList());
        }

        /// <summary>
        /// Yields one context per trigger item, in group order, pairing the item with the trigger
        /// group and object group that contain it.
        /// </summary>
        private static IEnumerable<TriggerContext> CreateTriggerContexts(IEnumerable<IObjectGroup> groups)
        {
            var triggerContexts = new List<TriggerContext>();
            foreach (IObjectGroup objectGroup in groups)
            {
                foreach (ITriggerGroup triggerGroup in objectGroup.Groups)
                {
                    foreach (ITriggerItem triggerEventUnit in triggerGroup.Items)
                    {
                        triggerContexts.Add(new TriggerContext(triggerEventUnit, triggerGroup, objectGroup));
                    }
                }
            }
            return triggerContexts;
        }

        private sealed class TriggerContext : ITriggerContext
        {
            public ITriggerItem TriggerItem { get; }

            public ITriggerGroup TriggerGroup { get; }

            public IObjectGroup TriggerObjectGroup { get; }

            public TriggerContext(ITriggerItem triggerItem, ITriggerGroup triggerGroup, IObjectGroup triggerObjectGroup)
            {
                TriggerItem = triggerItem;
                TriggerGroup = triggerGroup;
                TriggerObjectGroup = triggerObjectGroup;
            }
        }
    }
}
