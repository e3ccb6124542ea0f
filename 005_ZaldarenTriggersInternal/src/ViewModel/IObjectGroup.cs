/*
 * Defines a collapsible object group that holds trigger groups, can reorder triggers inside it,
 * and sorts against other groups. Also defines a key type that carries the same titles, id, count
 * and object test. The key adds equality and ordering, so groups can be identified and compared
 * without holding a group instance.
 */
using System;
using System.Collections.Generic;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal interface IObjectGroup : IComparable<IObjectGroup>
    {
        bool Collapsed { get; set; }

        Guid GroupingId { get; }

        IReadOnlyList<ITriggerGroup> Groups { get; }

        bool IsReorderEnabled { get; }

        IEnumerable<string> Titles { get; }

        int ObjectCount { get; }

        /// <summary>
        /// Moves a trigger within this group relative to the given drop item.
        /// </summary>
        void MoveTrigger(ITriggerItem triggerItem, ITriggerItem nextDropItem);

        bool HasObject(Guid objectGuid);
    }

    /// <summary>
    /// Identifies an object group by the same data as the group itself, so two keys built
    /// separately can be compared for equality.
    /// </summary>
    internal interface IObjectGroupKey : IEquatable<IObjectGroupKey>, IComparable<IObjectGroupKey>
    {
        IEnumerable<string> Titles { get; }

        Guid Id { get; }

        int ObjectCount { get; }

        bool HasObject(Guid objectGuid);
    }
}
