/*
 * View model for one group of objects in the trigger list, holding its trigger groups and titles.
 * Collapsed state lives in the shared view settings, kept per grouping, rather than in this
 * object. Reordering is handed to the trigger group manager. Object membership, count and sort
 * order all come from the group key.
 */
using System;
using System.Collections.Generic;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal sealed class ObjectGroup : IObjectGroup
    {
        private readonly IObjectGroupKey objectGroupKey;
        private readonly Grouping grouping;
        private readonly IEnumerable<IObjectGroup> objectGroups;
        private readonly ITriggerViewSettings triggerViewSettings;
        private readonly ITriggerGroupManager triggerGroupManager;

        /// <summary>
        /// Both accessors go through triggerViewSettings, keyed by this instance and the grouping.
        /// The setter also passes the sibling object groups given at construction.
        /// </summary>
        public bool Collapsed
        {
            get
            {
                return this.triggerViewSettings.GetCollapsed(this, this.grouping);
            }
            set
            {
                this.triggerViewSettings.SaveCollapsed(value, this, this.objectGroups, this.grouping);
            }
        }

        public int ObjectCount
        {
            get
            {
                return this.objectGroupKey.ObjectCount;
            }
        }

        public Guid GroupingId
        {
            get;
        }
        
        public IReadOnlyList<ITriggerGroup> Groups
        {
            get;
        }

        public bool IsReorderEnabled
        {
            get
            {
                return this.triggerGroupManager.IsReorderEnabled;
            }
        }

        public IEnumerable<string> Titles
        {
            get;
        }
        
        /// <summary>
        /// Titles and GroupingId are copied from the key once here, while ObjectCount and HasObject
        /// keep querying the key on each call.
        /// </summary>
        public ObjectGroup(IObjectGroupKey objectGroupKey, IReadOnlyList<ITriggerGroup> triggerGroups, Grouping grouping, IEnumerable<IObjectGroup> objectGroups, ITriggerViewSettings triggerViewSettings, ITriggerGroupManager triggerGroupManager)
        {
            this.Groups = triggerGroups;
            this.Titles = objectGroupKey.Titles;
            this.GroupingId = objectGroupKey.Id;
            this.objectGroupKey = objectGroupKey;
            this.grouping = grouping;
            this.objectGroups = objectGroups;
            this.triggerViewSettings = triggerViewSettings;
            this.triggerGroupManager = triggerGroupManager;
        }
        
        public void MoveTrigger(ITriggerItem triggerItem, ITriggerItem nextDropItem)
        {
            this.triggerGroupManager.MoveTrigger(triggerItem, nextDropItem);
        }

        public bool HasObject(Guid objectGuid)
        {
            return this.objectGroupKey.HasObject(objectGuid);
        }

        /// <summary>
        /// Orders groups by their keys. The same instance compares equal and null sorts before this
        /// group. Any other IObjectGroup implementation throws InvalidOperationException, so a
        /// sorted collection must hold only ObjectGroup instances.
        /// </summary>
        public int CompareTo(IObjectGroup other)
        {
            if (this == other)
            {
                return 0;
            }

            if (other == null)
            {
                return 1;
            }

            if (other is ObjectGroup otherObjectGroup)
            {
                return this.objectGroupKey.CompareTo(otherObjectGroup.objectGroupKey);
            }

            throw new InvalidOperationException();
        }

        /// <summary>
        /// Takes only the four per-group arguments. The constructor's view settings and group
        /// manager are not part of it, so whatever implements this delegate has to supply them.
        /// </summary>
        public delegate IObjectGroup Factory(IObjectGroupKey objectGroupKey, IReadOnlyList<ITriggerGroup> triggerGroups, Grouping grouping, IEnumerable<IObjectGroup> objectGroups);
    }
}
