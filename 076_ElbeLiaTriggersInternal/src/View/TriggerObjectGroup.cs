using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ElbeLia.Triggers.Internal.ViewModel;
using Zaldaren.Model;
using Zaldaren.Windows.Forms.Metro;
using static System.Windows.Forms.TextFormatFlags;

namespace ElbeLia.Triggers.Internal.View;

/// <summary>
/// One object's entry in the trigger list: a header with the object's titles and a collapse arrow,
/// then the object's trigger groups (or, in classic view, its triggers one by one). It lays out its
/// children, paints them, hit-tests the mouse against their items, blocks and enabled icons, selects
/// and toggles triggers, opens inline editors and reorders a trigger dropped onto another of its
/// group.
/// </summary>
internal sealed class TriggerObjectGroup : ITriggerListItem
{
    private const TextFormatFlags HeaderFormatFlags = NoPadding | PreserveGraphicsTranslateTransform | EndEllipsis | VerticalCenter | SingleLine;
    private const int ArrowAreaWidth = 30;

    private readonly TriggersList parent;
    private readonly ISelection selection;
    private readonly IObjectGroup objectGroup;
    private readonly TriggerItemAdornerViewModel triggerItemAdornerViewModel;
    private readonly ITriggerGroupManager triggerGroupManager;
    private readonly ITriggersMultiSelect triggersMultiSelect;
    private readonly ISelectionSynchronizer selectionSynchronizer;

    private List<ITriggerObjectGroupChildView> childViews;
    private int width;
    private int headerHeight;
    private bool isMouseOverHeader;

    // Hit-test records of the children, in this item's coordinates; made on demand after layout.
    private List<TriggerItemData> triggerItemsData;
    private List<BlockItemData> blockItemsData;
    private List<EnabledIconData> enabledIconsData;

    private TriggerItemData itemUnderMouse;
    private BlockItemData blockUnderMouse;
    private TriggerItemData mouseDownItem;
    private Point mouseDownPoint;
    private TriggerItemData draggedItem;

    public TriggerObjectGroup(int width, TriggersList parent, ISelection selection, IObjectGroup objectGroup,
        TriggerItemAdornerViewModel triggerItemAdornerViewModel, ITriggerGroupManager triggerGroupManager,
        ITriggersMultiSelect triggersMultiSelect, ISelectionSynchronizer selectionSynchronizer,
        ITriggersUndoManager triggersUndoManager, ILegacyAnalytics analytics)
    {
        this.width = width;
        this.parent = parent;
        this.selection = selection;
        this.objectGroup = objectGroup;
        this.triggerItemAdornerViewModel = triggerItemAdornerViewModel;
        this.triggerGroupManager = triggerGroupManager;
        this.triggersMultiSelect = triggersMultiSelect;
        this.selectionSynchronizer = selectionSynchronizer;
        CreateChildViews();
    }

    public Guid ObjectGroupId => objectGroup.GroupingId;

    public Rectangle Bounds => new(Location, new Size(Width, Height));

    public PanelSection PanelSection => objectGroup.Section;

    public Point Location { get; set; }

    public int Width
    {
        get => width;
        set
        {
            if (width == value)
            {
                return;
            }

            width = value;
            using Graphics graphics = parent.CreateGraphics();
            foreach (ITriggerObjectGroupChildView childView in childViews)
            {
                childView.Resize(width, graphics);
            }

            ClearChildBounds();
        }
    }

    /// <summary>
    /// The header, and the children below it unless the object is collapsed.
    /// </summary>
    public int Height => headerHeight + (objectGroup.Collapsed ? 0 : childViews.Sum(childView => childView.Size.Height));

    private bool IsDragInProgress => draggedItem != null;

    /// <summary>
    /// Moves a rectangle (an editor's bounds, in the list's client coordinates) inside the parent's
    /// client area, keeping its size where it fits: 20 pixels past the right edge moves it 20 to
    /// the left.
    /// </summary>
    public static Rectangle FitToParent(Rectangle bounds, Size parentSize)
    {
        bounds.Width = Math.Min(bounds.Width, parentSize.Width);
        bounds.Height = Math.Min(bounds.Height, parentSize.Height);
        bounds.X = Math.Max(0, Math.Min(bounds.X, parentSize.Width - bounds.Width));
        bounds.Y = Math.Max(0, Math.Min(bounds.Y, parentSize.Height - bounds.Height));
        return bounds;
    }

    public void Paint(Graphics graphics, Rectangle visibleBounds)
    {
        PaintHeader(graphics);
        if (objectGroup.Collapsed)
        {
            return;
        }

        int position = headerHeight;
        foreach (ITriggerObjectGroupChildView childView in childViews)
        {
            Rectangle childBounds = new(0, position, width, childView.Size.Height);
            if (visibleBounds.IntersectsWith(childBounds))
            {
                childView.Paint(graphics, itemUnderMouse, blockUnderMouse?.Block, position, visibleBounds, IsDragInProgress);
            }

            position += childView.Size.Height;
        }

        if (IsDragInProgress)
        {
            // The dragged trigger follows the mouse, drawn over the gap its own place leaves.
            int mouseY = parent.GetCurrentMousePositionWithinGroupBounds(this).Y;
            draggedItem.TriggerObjectGroupChildView.PaintDragItem(draggedItem.TriggerItem, graphics, mouseY);
        }
    }

    public void OnMouseMove(MouseButtons eButton, Point point, out bool dragStarted)
    {
        dragStarted = false;
        EnsureChildData();

        bool overHeader = point.Y < headerHeight;
        if (overHeader != isMouseOverHeader)
        {
            isMouseOverHeader = overHeader;
            parent.Invalidate();
        }

        TriggerItemData newItem = overHeader ? null : triggerItemsData.LastOrDefault(data => data.Bounds.Contains(point));
        BlockItemData newBlock = overHeader ? null : blockItemsData.FirstOrDefault(data => data.Bounds.Contains(point));
        EnabledIconData newIcon = overHeader ? null : enabledIconsData.FirstOrDefault(data => data.Bounds.Contains(point));

        if (newItem != itemUnderMouse || newBlock != blockUnderMouse || newIcon != triggerItemAdornerViewModel.CurrentHoveredEnabledIconData)
        {
            itemUnderMouse = newItem;
            blockUnderMouse = newBlock;
            triggerItemAdornerViewModel.CurrentHoveredEnabledIconData = newIcon;
            triggerItemAdornerViewModel.SetCurrentItemUnderMouse(newItem);
            parent.Cursor = newBlock?.Block.Cursor ?? Cursors.Default;
            UpdateToolTip();
            parent.Invalidate();
        }

        // A drag starts when the left button is held past the system's drag size over a trigger
        // that can be reordered within its group.
        if (eButton == MouseButtons.Left && mouseDownItem is { CanReorder: true })
        {
            Size dragSize = SystemInformation.DragSize;
            if (Math.Abs(point.X - mouseDownPoint.X) > dragSize.Width / 2 || Math.Abs(point.Y - mouseDownPoint.Y) > dragSize.Height / 2)
            {
                draggedItem = mouseDownItem;
                mouseDownItem = null;
                parent.ToolTip.Hide(parent);
                dragStarted = true;
            }
        }
    }

    public void OnMouseDown(Point point, MouseButtons button)
    {
        EnsureChildData();
        mouseDownPoint = point;
        mouseDownItem = button == MouseButtons.Left && point.Y >= headerHeight
            ? triggerItemsData.LastOrDefault(data => data.Bounds.Contains(point))
            : null;
    }

    public void ClearMouseState()
    {
        itemUnderMouse = null;
        blockUnderMouse = null;
        mouseDownItem = null;
        isMouseOverHeader = false;
        triggerItemAdornerViewModel.SetCurrentItemUnderMouse(null);
        parent.Cursor = Cursors.Default;
        parent.ToolTip.Hide(parent);
        parent.Invalidate();
    }

    public void OnMouseDoubleClick(Point point)
    {
        if (point.Y < headerHeight || objectGroup.Collapsed)
        {
            return;
        }

        // Each child takes the point in its own coordinates, its top being zero.
        int position = headerHeight;
        foreach (ITriggerObjectGroupChildView childView in childViews)
        {
            if (point.Y < position + childView.Size.Height)
            {
                childView.OnMouseDoubleClick(new Point(point.X, point.Y - position));
                return;
            }

            position += childView.Size.Height;
        }
    }

    public void OnMouseClick(MouseButtons button, Point point)
    {
        mouseDownItem = null;
        if (point.Y < headerHeight)
        {
            if (button == MouseButtons.Left)
            {
                objectGroup.Collapsed = !objectGroup.Collapsed;
            }
            else if (button == MouseButtons.Right)
            {
                parent.NotifyRightClick();
            }

            return;
        }

        EnsureChildData();
        EnabledIconData icon = enabledIconsData.FirstOrDefault(data => data.Bounds.Contains(point));
        if (button == MouseButtons.Left && icon != null)
        {
            triggerItemAdornerViewModel.ToggleSelection(icon.EffectedTriggers);
            parent.Invalidate();
            return;
        }

        TriggerItemData item = triggerItemsData.LastOrDefault(data => data.Bounds.Contains(point));
        if (item == null)
        {
            if (button == MouseButtons.Right)
            {
                parent.NotifyRightClick();
            }

            return;
        }

        ITrigger[] triggers = item.TriggerItems.Select(triggerItem => triggerItem.Trigger).ToArray();
        if (button == MouseButtons.Right)
        {
            // A right click keeps a selection that holds the clicked triggers, so the menu acts on
            // all of it.
            if (!selection.Contains(triggers))
            {
                triggersMultiSelect.Select(triggers);
                selectionSynchronizer.SelectShapeForTriggers(triggers);
            }

            parent.NotifyRightClick();
            parent.Invalidate();
            return;
        }

        if (button != MouseButtons.Left)
        {
            return;
        }

        if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
        {
            triggersMultiSelect.AmendSelection(triggers);
        }
        else if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift)
        {
            triggersMultiSelect.SetSelectRange(triggers);
        }
        else
        {
            triggersMultiSelect.Select(triggers);
            selectionSynchronizer.SelectShapeForTriggers(triggers);
            BlockItemData block = blockItemsData.FirstOrDefault(data => data.Bounds.Contains(point));
            if (block?.Block is IEditableBlock { IsEditable: true, Enabled: true } editableBlock)
            {
                ShowEditor(editableBlock, block.Bounds);
            }
        }

        parent.Invalidate();
    }

    public void ClassicViewChanged()
    {
        CreateChildViews();
    }

    public void ClearChildBounds()
    {
        triggerItemsData = null;
        blockItemsData = null;
        enabledIconsData = null;
    }

    /// <summary>
    /// Drops the dragged trigger onto the trigger of its own group under the point; anywhere else
    /// the order is left as it was.
    /// </summary>
    public void EndDrag(Point getPointWithinItemBounds)
    {
        TriggerItemData dragged = draggedItem;
        draggedItem = null;
        if (dragged == null)
        {
            return;
        }

        EnsureChildData();
        TriggerItemData target = triggerItemsData.LastOrDefault(data => !data.IsHeaderItem && data.Bounds.Contains(getPointWithinItemBounds));
        if (target != null && !ReferenceEquals(target.TriggerItem, dragged.TriggerItem) && Equals(target.TriggerGroupKey, dragged.TriggerGroupKey))
        {
            triggerGroupManager.MoveTrigger(dragged.TriggerItem, target.TriggerItem.Trigger.LegacyTrigger.Index);
        }

        parent.Invalidate();
    }

    public bool TryGetBounds(ITrigger[] triggers, out Rectangle bounds)
    {
        bounds = Rectangle.Empty;
        EnsureChildData();
        Rectangle[] found = triggerItemsData
            .Where(data => !data.IsHeaderItem && triggers.Contains(data.TriggerItem.Trigger))
            .Select(data => new Rectangle(data.Bounds.X + Location.X, data.Bounds.Y + Location.Y, data.Bounds.Width, data.Bounds.Height))
            .ToArray();
        if (found.Length == 0)
        {
            return false;
        }

        bounds = found.Aggregate(Rectangle.Union);
        return true;
    }

    private void CreateChildViews()
    {
        // Classic view lists every trigger by itself; otherwise the triggers sharing an event
        // are drawn under one group header.
        childViews = triggerGroupManager.IsClassicView
            ? objectGroup.Groups
                         .SelectMany(group => group.Items.Select(item => (ITriggerObjectGroupChildView)new TriggerClassicItemView(item, group, selection, width, triggerItemAdornerViewModel)))
                         .ToList()
            : objectGroup.Groups
                         .Where(group => group.Items.Count > 0)
                         .Select(group => (ITriggerObjectGroupChildView)new TriggerGroupView(group, width, selection, triggerItemAdornerViewModel))
                         .ToList();

        using Graphics graphics = parent.CreateGraphics();
        headerHeight = TriggersListStyles.HeaderTopMargin
                       + TextRenderer.MeasureText(graphics, "Ag", TriggersListStyles.HeaderFont).Height
                       + TriggersListStyles.HeaderBottomMargin;
        foreach (ITriggerObjectGroupChildView childView in childViews)
        {
            childView.Measure(graphics);
        }

        ClearChildBounds();
    }

    /// <summary>
    /// Collects the children's hit-test records once per layout; a collapsed object has none.
    /// </summary>
    private void EnsureChildData()
    {
        if (triggerItemsData != null)
        {
            return;
        }

        triggerItemsData = new List<TriggerItemData>();
        blockItemsData = new List<BlockItemData>();
        enabledIconsData = new List<EnabledIconData>();
        if (objectGroup.Collapsed)
        {
            return;
        }

        int position = headerHeight;
        foreach (ITriggerObjectGroupChildView childView in childViews)
        {
            var (items, blocks, icons) = childView.GetChildData(position);
            triggerItemsData.AddRange(items);
            blockItemsData.AddRange(blocks);
            enabledIconsData.AddRange(icons);
            position += childView.Size.Height;
        }
    }

    private void PaintHeader(Graphics graphics)
    {
        bool containsSelection = childViews.Any(childView => childView.ContainsSelectedItem);
        Rectangle headerBounds = new(0, 0, width, headerHeight);
        using (SolidBrush brush = new(containsSelection ? TriggersListStyles.SelectedHeaderBackgroundColor : TriggersListStyles.HeaderBackgroundColor))
        {
            graphics.FillRectangle(brush, headerBounds);
        }

        using (Pen pen = new(TriggersListStyles.HeaderLineColor))
        {
            graphics.DrawLine(pen, 0, headerHeight - 1, width, headerHeight - 1);
        }

        string title = objectGroup.ObjectCount > 1 ? string.Join(", ", objectGroup.Titles) : objectGroup.Titles.FirstOrDefault() ?? string.Empty;
        Rectangle textBounds = Rectangle.FromLTRB(TriggersListStyles.HeaderLeftMargin, 0, Math.Max(TriggersListStyles.HeaderLeftMargin, width - ArrowAreaWidth), headerHeight);
        TextRenderer.DrawText(graphics, title, TriggersListStyles.HeaderFont, textBounds, TriggersListStyles.ItemFontColor, Color.Transparent, HeaderFormatFlags);

        // The arrow points down while the object's triggers are shown and up when collapsed.
        Color arrowColor = isMouseOverHeader ? TriggersListStyles.ArrowHoverColor : TriggersListStyles.ArrowColor;
        MetroRenderer.DrawDropDownArrow(graphics, new Point(width - 21, headerHeight / 2 - 2), arrowColor,
            objectGroup.Collapsed ? ArrowDirection.Up : ArrowDirection.Down);
    }

    private void UpdateToolTip()
    {
        string text = blockUnderMouse?.Block.Tooltip;
        if (string.IsNullOrEmpty(text))
        {
            text = triggerItemAdornerViewModel.GetTooltip(itemUnderMouse);
        }

        if (string.IsNullOrEmpty(text))
        {
            parent.ToolTip.Hide(parent);
            return;
        }

        parent.ToolTip.SetToolTip(parent, text);
    }

    /// <summary>
    /// Opens the block's inline editor over the block; the bounds go from this item's coordinates
    /// to the list's client area.
    /// </summary>
    private void ShowEditor(IEditableBlock block, Rectangle blockBounds)
    {
        ITriggerEditor editor = parent.EditorFactory.Create(block);
        Rectangle clientBounds = new(blockBounds.X, blockBounds.Y + Location.Y + parent.AutoScrollPosition.Y, blockBounds.Width, blockBounds.Height);
        editor.Show(FitToParent(clientBounds, parent.ClientSize), parent.Invalidate, parent.Invalidate);
    }
}
