/*
 * Lays out and paints a group of trigger items that share one header. The header lines come from
 * the first item's event, and one view per item is stacked below them. Measure (which runs only
 * while Size is still empty) or Resize measures every line and item view, then UpdateSize caches
 * the header and item sizes. Paint, GetChildData and OnMouseDoubleClick walk the same
 * top-to-bottom order over those cached sizes, so they must share the same offsets: 5 px above the
 * header lines, 1 px after them and 4 px below the last item. GetChildData turns the layout into
 * hit-test records for items, blocks and enabled icons.
 */
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using ElbeLia.Triggers.Internal.ViewModel;
using System.Collections.Generic;
using System;
using System.Linq;
namespace ElbeLia.Triggers.Internal.View;

internal sealed class TriggerGroupView : TriggerItemBase, ITriggerObjectGroupChildView
{
    /// <summary>
    /// Cached by UpdateSize; these hold real values only after Measure or Resize.
    /// </summary>
    private Size itemSize;
    private Size headerSize;

    private readonly IEnumerable<LineView> headerLineViews;
    /// <summary>
    /// Items are stacked vertically in the order this dictionary enumerates them, and every layout
    /// method relies on that same order.
    /// </summary>
    private readonly IReadOnlyDictionary<ITriggerItem, TriggerItemView> triggerItemViews;

    /// <summary>
    /// True when the trigger of any one item in the group is in the shared selection.
    /// </summary>
    public bool ContainsSelectedItem =>
        triggerGroup.Items.Any(item => selection.Contains(item.Trigger));

    private int ItemsStartPosition => headerSize.Height;

    /// <summary>
    /// Passes the whole array of the group's triggers to the selection in a single Contains call.
    /// </summary>
    private bool IsHeaderSelected =>
        selection.Contains(triggerItemViews
            .Select(pair => pair.Key.Trigger)
            .ToArray());

    public bool IsSelected => IsHeaderSelected;

    public TriggerGroupView(ITriggerGroup group, int width, ISelection selection, TriggerItemAdornerViewModel triggerItemAdornerViewModel)
        : base(group, selection, triggerItemAdornerViewModel, width)
    {
        // First() throws on a group with no items, so a group must hold at least one item when it
        // is constructed.
        headerLineViews = group.Items.First().Event
            .Select(line => new LineView(line, width, 0))
            .ToList();

        // ToDictionary throws if two views report the same trigger item.
        triggerItemViews = group.Items
            .Select(item => new TriggerItemView(item, width, group, selection, triggerItemAdornerViewModel))
            .ToDictionary(measurement => measurement.TriggerItem);
    }

    public void Measure(Graphics graphics)
    {
        // Makes Measure a one-time call; Resize is the way to lay the group out again.
        if (Size != Size.Empty)
            return;

        foreach (var line in headerLineViews)
        {
            line.Measure(graphics);
        }

        foreach (var itemView in triggerItemViews.Values)
        {
            itemView.Measure(graphics);
        }

        // Must run after the children are measured, because it sums their sizes.
        UpdateSize();
    }

    private void UpdateSize()
    {
        headerSize = CalculateHeaderSize();
        itemSize = CalculateItemSize();
        // For example, two header lines of 20 px give a header of 46, and two items of 30 px give
        // 64, so the height is 110.
        Size = new Size(Math.Max(headerSize.Width, itemSize.Width), headerSize.Height + itemSize.Height);
    }

    public void Paint(Graphics graphics, TriggerItemData? itemUnderMouse, IBlock? blockUnderMouse, int triggerGroupStart,
        Rectangle paintBounds, bool isDragInProgress)
    {
        // Header text starts 5 px below the group top, which matches the +5 in
        // CalculateHeaderSize.
        var currentPos = triggerGroupStart + 5;

        var isSelected = IsHeaderSelected;

        if (isSelected)
        {
            // Covers the 5 px top padding, the header lines and the 1 px gap, which is the header
            // height. It is filled before the icon and the text so that they draw on top of it.
            PaintSelectionHighlight(graphics, new(0, triggerGroupStart, width, headerLineViews.Sum(headerLine => headerLine.Size.Height) + 1 + 5));
        }

        PaintHeaderIcon(triggerGroupStart, graphics, isSelected);

        // currentPos is advanced by reference; afterwards it points at the first item, at start +
        // header height.
        PaintHeaderLines(ref currentPos, graphics, paintBounds, blockUnderMouse, isSelected, isDragInProgress);

        PaintItems(ref currentPos, graphics, paintBounds, itemUnderMouse, blockUnderMouse, isDragInProgress);

        if (isSelected)
        {
            // Fills the 4 px strip below the items that CalculateItemSize reserves.
            PaintSelectionHighlight(graphics, Rectangle.FromLTRB(0, currentPos, width, currentPos + 4));
        }
    }

    public void PaintDragItem(ITriggerItem triggerItem, Graphics graphics, int mouseLocationY)
    {
        // The indexer throws KeyNotFoundException for an item that does not belong to this group.
        triggerItemViews[triggerItem].Paint(graphics, null, mouseLocationY, true, true);
    }

    public void Resize(int updatedWidth, Graphics graphics)
    {
        // Stored first, because UpdateSize builds both sizes from width.
        width = updatedWidth;

        foreach (var view in headerLineViews)
        {
            view.Resize(updatedWidth, graphics);
        }

        foreach (var view in triggerItemViews.Values)
        {
            view.Resize(updatedWidth, graphics);
        }

        UpdateSize();
    }

    public (IEnumerable<TriggerItemData> triggerItemsData, IEnumerable<BlockItemData> blockItemsData, IEnumerable<EnabledIconData>
        enabledIconData) GetChildData(int currentVerticalPosition)
    {
        var itemData = new List<TriggerItemData>();
        var blockItemData = new List<BlockItemData>();
        var enabledIconData = new List<EnabledIconData>();

        // Same 5 px top offset that Paint uses, so block hit areas line up with the drawn text.
        var headerLinePosition = currentVerticalPosition + 5;

        // The group icon is stretched to the full header height. Its selection state is read
        // through a delegate, so it reflects the selection at the moment it is queried.
        enabledIconData.Add(new(TriggerItemIconRenderer.GetEnabledIconBoundsAtPosition(currentVerticalPosition, headerSize, true),
            () => IsHeaderSelected, triggerItemViews.Select(pair => pair.Value.TriggerItem.Trigger).ToArray()));

        foreach (var line in headerLineViews)
        {
            blockItemData.AddRange(line.GetBlockItemData(headerLinePosition));
            headerLinePosition += line.Size.Height;
        }

        // The header record spans the whole header rectangle and carries every item of the group.
        itemData.Add(TriggerItemData.CreateHeaderItem(triggerItemViews.Select(pair => pair.Key).ToArray(), this,
            new(new(0, currentVerticalPosition), headerSize)));

        var itemVerticalPosition = currentVerticalPosition + ItemsStartPosition;

        foreach (var triggerItemView in triggerItemViews)
        {
            // Reordering is offered only when the group has more than one item.
            itemData.Add(TriggerItemData.CreateTriggerItem(triggerItemView.Value.TriggerItem, triggerGroup.TriggerGroupKey,
                this, new(new(0, itemVerticalPosition), triggerItemView.Value.Size), triggerGroup.Items.Count > 1));

            // Block records for an item start 1 px below the item's top.
            var lineVerticalPosition = itemVerticalPosition + 1;

            foreach (var line in triggerItemView.Value.LineViews)
            {
                blockItemData.AddRange(line.GetBlockItemData(lineVerticalPosition));
                lineVerticalPosition += line.Size.Height;
            }

            // foreach gives each iteration its own variable, so each delegate reads the selection
            // state of its own item.
            enabledIconData.Add(new(TriggerItemIconRenderer.GetEnabledIconBoundsAtPosition(itemVerticalPosition, triggerItemView.Value.Size, true),
                () => triggerItemView.Key.IsSelected, new[] { triggerItemView.Key.Trigger }));

            itemVerticalPosition += triggerItemView.Value.Size.Height;
        }

        return (itemData, blockItemData, enabledIconData);
    }

    public void OnMouseDoubleClick(Point point)
    {
        // Y is relative to the group top, and a point exactly on the header's bottom edge still
        // edits the header.
        if (point.Y <= headerSize.Height)
        {
            triggerGroup.EditHeader();
            return;
        }

        var verticalPosition = headerSize.Height;

        foreach (var item in triggerItemViews)
        {
            var itemEndPosition = verticalPosition + item.Value.Size.Height;

            // With a header of 46 and items of 30 and 30, Y=80 passes the first item (end 76) and
            // edits the second (end 106). A point in the bottom 4 px padding edits nothing.
            if (itemEndPosition > point.Y)
            {
                item.Key.Edit();
                return;
            }

            verticalPosition = itemEndPosition;
        }
    }

    private Size CalculateItemSize()
    {
        // The +4 is the bottom padding that Paint fills when the header is selected.
        return new Size(width, triggerItemViews.Values.Sum(itemView => itemView.Size.Height) + 4);
    }

    private Size CalculateHeaderSize()
    {
        // 5 px top padding plus the 1 px gap that PaintHeaderLines adds.
        return new Size(width, headerLineViews.Sum(lineView => lineView.Size.Height) + 5 + 1);
    }

    private void PaintHeaderIcon(int triggerGroupStart, Graphics graphics, bool isSelected)
    {
        // The view model decides whether the header icon is shown and whether it is dimmed.
        var (enabledState, dimEnabled) = triggerItemAdornerViewModel.GetHeaderIconStates(isSelected, this);

        if (enabledState)
        {
            // The icon is centred in a box 5 px taller than the header; a header of 46 puts the 16
            // px icon (51-16)/2 = 17 px below the start.
            TriggerItemIconRenderer.PaintEnabledIcon(graphics, triggerGroupStart, new(headerSize.Width, headerSize.Height + 5),
                isSelected, dimEnabled);
        }
    }

    private void PaintHeaderLines(ref int currentPos, Graphics graphics, Rectangle paintBounds, IBlock? blockUnderMouse, bool isSelected, bool isDragInProgress)
    {
        foreach (var headerLine in headerLineViews)
        {
            var headerLineBounds = Rectangle.FromLTRB(0, currentPos, width, currentPos + headerLine.Size.Height);

            // Lines outside paintBounds are skipped, but currentPos still advances past them.
            if (paintBounds.IntersectsWith(headerLineBounds))
            {
                // The flag is true only when every item in the group is disabled.
                headerLine.Paint(graphics, blockUnderMouse, currentPos, isSelected,
                    triggerGroup.Items.All(triggerItem => !triggerItem.Enabled), false, !isDragInProgress);
            }

            currentPos += headerLine.Size.Height;
        }

        // The 1 px gap counted in CalculateHeaderSize.
        currentPos += 1;
    }

    private void PaintItems(ref int currentPos, Graphics graphics, Rectangle paintBounds, TriggerItemData? itemUnderMouse,
        IBlock? blockUnderMouse, bool isDragInProgress)
    {
        foreach (var triggerItemView in triggerItemViews)
        {
            var itemBounds = Rectangle.FromLTRB(0, currentPos, width, currentPos + triggerItemView.Value.Size.Height);

            // During a drag, selected items get the cover fill instead of their content, even
            // outside paintBounds.
            if (isDragInProgress && triggerItemView.Value.TriggerItem.IsSelected)
            {
                // Paint the item cover so that the gap doesn't look so confusing
                PaintGapForDraggedTrigger(graphics, itemBounds);
            }
            else if (paintBounds.IntersectsWith(itemBounds))
            {
                // The hover icon shows only when the mouse record is this item rather than the
                // header, and no drag is in progress.
                var showHoverIcon = !(itemUnderMouse?.IsHeaderItem ?? false) && Equals(triggerItemView.Value.TriggerItem, itemUnderMouse?.TriggerItem) &&
                                    !isDragInProgress;

                triggerItemView.Value.Paint(graphics, blockUnderMouse, currentPos, showHoverIcon, false);
            }

            currentPos += triggerItemView.Value.Size.Height;
        }
    }
}
