/*
 * Extends a concurrent list of storyboard items with two indexes kept up to date by the add and
 * remove hooks: one by item Guid and one grouping items under their ParentGuid. A third map
 * remembers the parent Guid each item was last filed under. SlideOwnerChanged uses it to take a
 * slide out of its old group after its ParentGuid has changed, then files it under the new one.
 * The per-parent groups are plain lists inside the concurrent dictionary.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Zaldaren.Collections.Concurrent;

namespace ElbeLia.Storyboard;

public sealed class StoryBoardItemsCollection : ConcurrentList<IStoryBoardItem>
{
    private readonly ConcurrentDictionary<Guid, IStoryBoardItem> itemLookup;
    private readonly ConcurrentDictionary<Guid, List<IStoryBoardItem>> itemLookupByParentGuid;

    // All items must have already been inserted into the collection before changing the tracked ParentGuid
    private readonly ConcurrentDictionary<IStoryBoardItem, Guid> hypotheticalParentGuidByItem;

    public IStoryBoardItem this[Guid guid] => itemLookup[guid];

    public StoryBoardItemsCollection()
    {
        itemLookup = new ConcurrentDictionary<Guid, IStoryBoardItem>();
        itemLookupByParentGuid = new ConcurrentDictionary<Guid, List<IStoryBoardItem>>();
        hypotheticalParentGuidByItem = new ConcurrentDictionary<IStoryBoardItem, Guid>();
    }

    protected override void OnAddComplete(IStoryBoardItem item)
    {
        base.OnAddComplete(item);

        // TryAdd keeps the first item stored under a Guid, so a second item with the same Guid is
        // not indexed by Guid.
        itemLookup.TryAdd(item.Guid, item);
        UpdateParentItemRelationshipTracker(item);
    }

    protected override void OnRemoveComplete(IStoryBoardItem item)
    {
        base.OnRemoveComplete(item);
        itemLookup.TryRemove(item.Guid, out _);

        // Finds the group by the item's current ParentGuid, so that value must match the group the
        // item was filed under.
        itemLookupByParentGuid[item.ParentGuid].Remove(item);
        hypotheticalParentGuidByItem.TryRemove(item, out _);
    }

    /// <summary>
    /// Checks whether the specified item is contained in the collection by <paramref name="guid"/>
    /// </summary>
    /// <param name="guid"> The unique <see cref="Guid"/> associated with the item implementing IStoryBoardItem</param>
    /// <returns>Returns true if found, otherwise false</returns>
    public bool Contains(Guid guid) => itemLookup.ContainsKey(guid);

    public bool TryGetValue(Guid guid, out IStoryBoardItem result) => itemLookup.TryGetValue(guid, out result);

    /// <summary>
    /// When a group exists, the caller gets the live internal list, so changes to it alter the
    /// index.
    /// </summary>
    public ICollection<IStoryBoardItem> GetItemsByParentGuid(Guid guid)
    {
        itemLookupByParentGuid.TryGetValue(guid, out var result);
        // A missing parent yields a fresh empty list, and adding to that list does not touch the
        // index.
        return result ?? new List<IStoryBoardItem>();
    }

    public void SlideOwnerChanged(StoryBoardSlideItem value)
    {
        // For a slide filed under A whose ParentGuid is now B, this removes it from A's group
        // through the remembered A, then adds it to B's group and records B.
        itemLookupByParentGuid[hypotheticalParentGuidByItem[value]].Remove(value);
        UpdateParentItemRelationshipTracker(value);
    }

    private void UpdateParentItemRelationshipTracker(IStoryBoardItem value)
    {
        if (itemLookupByParentGuid.TryGetValue(value.ParentGuid, out var collection))
        {
            collection.Add(value);
        }
        else
        {
            collection = new List<IStoryBoardItem> {value};
            itemLookupByParentGuid.TryAdd(value.ParentGuid, collection);
        }

        // Overwrites any earlier record, so the map always holds the group the item was last added
        // to.
        hypotheticalParentGuidByItem[value] = value.ParentGuid;
    }
}
