/*
 * Immutable hit-test record for one rectangle of the list. It describes either a group header that
 * stands for all of the group's items or a single item with its group key. Instances are built
 * only through the two factory methods, which fix whether a record is a header and whether it can
 * be reordered.
 */
using System.Drawing;
using ElbeLia.Triggers.Internal.ViewModel;
namespace ElbeLia.Triggers.Internal.View;

internal sealed class TriggerItemData
{
    /// <summary>
    /// Index 0 throws on an empty array; for header records this is the group's first item.
    /// </summary>
    public ITriggerItem TriggerItem => TriggerItems[0];

    public ITriggerItem[] TriggerItems { get; }

    public ITriggerGroupKey? TriggerGroupKey { get; }

    public ITriggerObjectGroupChildView TriggerObjectGroupChildView { get; }

    public Rectangle Bounds { get; }

    public bool CanReorder { get; }

    public bool IsHeaderItem { get; }

    private TriggerItemData(ITriggerItem[] triggerItems, ITriggerGroupKey? triggerGroupKey, ITriggerObjectGroupChildView triggerObjectGroupChildView, Rectangle bounds, bool canReorder, bool isHeaderItem)
    {
        TriggerItems = triggerItems;
        TriggerGroupKey = triggerGroupKey;
        TriggerObjectGroupChildView = triggerObjectGroupChildView;
        Bounds = bounds;
        CanReorder = canReorder;
        IsHeaderItem = isHeaderItem;
    }

    /// <summary>
    /// Header records have no group key and are never reorderable.
    /// </summary>
    public static TriggerItemData CreateHeaderItem(ITriggerItem[] triggerItems, ITriggerObjectGroupChildView triggerObjectGroupChildView,
        Rectangle bounds) => new(triggerItems, null, triggerObjectGroupChildView, bounds, false, true);

    /// <summary>
    /// The collection expression builds a one-element array, so TriggerItem and TriggerItems[0] are
    /// the same item.
    /// </summary>
    public static TriggerItemData CreateTriggerItem(ITriggerItem triggerItem, ITriggerGroupKey triggerGroupKey,
        ITriggerObjectGroupChildView triggerObjectGroupChildView, Rectangle bounds, bool canReorder) =>
        new([triggerItem], triggerGroupKey, triggerObjectGroupChildView, bounds, canReorder, false);
}
