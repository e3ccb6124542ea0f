/*
 * Draws a vertically scrolling list of items, each a section header or an object group, painting
 * only the items in view and sending mouse input to the item under the pointer in that item's own
 * coordinates. Initialize must run first: it subscribes to the view model, and each rebuild then
 * calls LoadGroups, which disposes the old items, creates new ones, listens for collapse changes
 * and lays the items out. Items are stacked in "virtual" coordinates, where y is measured from the
 * top of the whole content, so every hit test and paint first adds the scroll offset. Drag state
 * and the hovered item are tracked across mouse events and cleared on mouse up, mouse leave or
 * reload.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Forms;
using ElbeLia.Triggers.Internal.ViewModel;
using Zaldaren.Windows.Forms.Metro;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ElbeLia.Triggers.Internal.View;

internal sealed class TriggersList : TriggerViewBase, ITriggersList, ITriggersControlsProvider
{
    internal ToolTip ToolTip { get; } = new();
    /// <summary>
    /// Kept in top-to-bottom order; this order drives layout, painting and hit testing.
    /// </summary>
    private List<ITriggerListItem> triggerListItems = [];
    private TriggersListViewModel viewModel;
    private IDisposable scrollIntoViewSubscription;
    private IDisposable scrollGroupIntoViewSubscription;
    private IDisposable scrollTriggersIntoViewSubscription;
    /// <summary>
    /// Remembered so its hover state can be cleared once the pointer moves off it, leaves the
    /// control, or the items are reloaded.
    /// </summary>
    private ITriggerListItem currentItemUnderMouse;
    /// <summary>
    /// Set when an item reports a drag in OnMouseMove. While it is set, moves only repaint and
    /// clicks are ignored. OnMouseUp calls EndDrag on it and then clears it.
    /// </summary>
    private ITriggerListItem currentDraggingItem;
    private IDisposable whenCollapsedSubscription;
    private IDisposable whenUpdatingSubscription;
    private IDisposable whenRebuiltSubscription;

    public event EventHandler TriggerRightClicked;

    public TriggersList()
    {
    }

    /// <summary>
    /// AutoScrollPosition.Y is zero or negative, so negating it gives the scroll offset; scrolled
    /// down 120 px, the visible area is the virtual range starting at 120.
    /// </summary>
    private Rectangle VirtualRectangle => new(0, -AutoScrollPosition.Y, Width, Height);

    protected override void OnScroll(ScrollEventArgs se)
    {
        base.OnScroll(se);
        // Painting depends on the scroll offset, so a scroll needs a full repaint.
        Invalidate();
    }

    protected override void OnMouseWheel(MouseEventArgs e)
    {
        base.OnMouseWheel(e);
        Invalidate();
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        // Subscriptions, the tooltip and the items are released only on explicit disposal.
        if (!disposing) { return; }
        scrollIntoViewSubscription?.Dispose();
        scrollGroupIntoViewSubscription?.Dispose();
        scrollTriggersIntoViewSubscription?.Dispose();
        whenCollapsedSubscription?.Dispose();
        whenUpdatingSubscription?.Dispose();
        whenRebuiltSubscription?.Dispose();
        ToolTip.Dispose();
        RemoveGroups();
    }

    internal void Initialize(TriggersListViewModel initialViewModel)
    {
        viewModel = initialViewModel;
        whenRebuiltSubscription = initialViewModel
                                  .TriggerGroupManager.WhenRebuilt
                                  .Subscribe(_ =>
                                             {
                                                 // Rebuild notifications may arrive off the UI
                                                 // thread; the load is then queued to the UI thread
                                                 // instead of running inline.
                                                 if (InvokeRequired)
                                                 {
                                                     BeginInvoke(new Action(LoadGroups));
                                                     return;
                                                 }

                                                 LoadGroups();
                                             });

        scrollIntoViewSubscription =
            initialViewModel.SelectionSynchronizer.WhenScrollBoundsIntoView.Subscribe(bounds => { ScrollBoundsIntoView(bounds); });

        scrollGroupIntoViewSubscription =
            initialViewModel.SelectionSynchronizer.WhenScrollGroupsIntoView.Subscribe(ScrollGroupsIntoView);

        scrollTriggersIntoViewSubscription =
            initialViewModel.SelectionSynchronizer.WhenScrollTriggersIntoView.Subscribe(ScrollTriggersIntoView);

        // Each update notification hides any hosted controls before the group manager changes.
        whenUpdatingSubscription = viewModel
                                   .TriggerGroupManager.WhenUpdating
                                   .Subscribe(_ => { HideControls(); });
    }

    /// <summary>
    /// Converts the cursor from screen to client to virtual coordinates, then subtracts the group's
    /// bounds origin.
    /// </summary>
    public Point GetCurrentMousePositionWithinGroupBounds(TriggerObjectGroup group)
    {
        Point mouse = PointToClient(Control.MousePosition);
        Point virtualPoint = GetVirtualPoint(mouse);
        return new(virtualPoint.X - group.Bounds.X, virtualPoint.Y - group.Bounds.Y);
    }

    public void ClassicViewChanged()
    {
        using IDisposable disposable = viewModel.TriggerGroupManager.CurrentGroupResult.Slide.BeginShapeCache();
        triggerListItems.ForEach(item => item.ClassicViewChanged());
        DoLayout();
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);


        Rectangle visibleRegion = new(0, -AutoScrollPosition.Y, Width, Height);
        // The loop runs over a copy, so if triggerListItems is replaced or changed during
        // painting, this pass is unaffected.
        List<ITriggerListItem> items = triggerListItems.ToList();
        foreach (ITriggerListItem item in items)
        {
            if (!item.Bounds.IntersectsWith(visibleRegion))
            {
                // Off-screen items are not painted and drop their child bounds.
                item.ClearChildBounds();
                continue;
            }

            // Each item gets its own graphics container, ended at the close of each iteration, so
            // the translation below never carries into the next item.
            GraphicsContainer container = e.Graphics.BeginContainer();
            using IDisposable _ = Disposable.Create(() => e.Graphics.EndContainer(container));
            // Moves the origin to the item's top on screen; with the item top at 300 and the view
            // top at 120, the translation is 180.
            e.Graphics.TranslateTransform(0, item.Bounds.Top - visibleRegion.Top);
            Rectangle intersection = Rectangle.Intersect(visibleRegion, item.Bounds);
            // The clip rectangle is expressed in item coordinates: with the item at 300–400 and
            // the view at 120–520, the intersection 300–400 becomes 0–100.
            Rectangle translatedIntersection = Rectangle.FromLTRB(
                intersection.Left,
                intersection.Top - item.Bounds.Top,
                intersection.Right,
                intersection.Bottom - item.Bounds.Top
            );
            item.Paint(e.Graphics, translatedIntersection);
        }
    }

    protected override void OnLostFocus(EventArgs e)
    {
        base.OnLostFocus(e);
        Invalidate();
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
        base.OnMouseDown(e);
        DoMouseEvent(e, (group, point) => group?.OnMouseDown(point, e.Button));
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
        base.OnMouseMove(e);

        Point virtualPoint = GetVirtualPoint(new(e.X, e.Y));

        // Hit testing runs again only when no item is remembered or the pointer has left the
        // remembered one.
        if (currentItemUnderMouse?.Bounds.Contains(virtualPoint) != true)
        {
            currentItemUnderMouse?.ClearMouseState();
            currentItemUnderMouse = GetItemAtPoint(virtualPoint);
        }

        // The move goes to the item only while nothing is being dragged; the item can begin a drag
        // from here.
        if (currentDraggingItem == null)
        {
            DoMouseEvent(
                e,
                (group, point) =>
                {
                    if (group == null) { return; }
                    group.OnMouseMove(e.Button, point, out bool isDragging);

                    if (isDragging)
                    {
                        currentDraggingItem = group;
                    }
                });
            return;
        }

        // Reached only during a drag, so the drag feedback repaints.
        Invalidate();
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
        base.OnMouseUp(e);

        if (currentDraggingItem != null)
        {
            // The drop point is given relative to the dragging item even when the pointer is over
            // another item.
            currentDraggingItem.EndDrag(GetPointWithinItemBounds(GetVirtualPoint(e.Location), currentDraggingItem));
            currentDraggingItem = null;
        }

        Invalidate();
    }

    protected override void OnMouseLeave(EventArgs e)
    {
        base.OnMouseLeave(e);
        if (currentItemUnderMouse != null)
        {
            currentItemUnderMouse.ClearMouseState();
            Invalidate();
        }

        currentItemUnderMouse = null;
    }

    private void DoMouseEvent(MouseEventArgs e, Action<ITriggerListItem, Point> mouseAction)
    {
        DoMouseEvent(new Point(e.X, e.Y), mouseAction);
    }

    private void DoMouseEvent(Point point, Action<ITriggerListItem, Point> mouseAction)
    {
        // The action receives the item under the point, or null, along with the point relative to
        // that item's top, or the unchanged virtual point when there is no item.
        Point virtualPoint = GetVirtualPoint(point);
        ITriggerListItem itemAtPoint = GetItemAtPoint(virtualPoint);
        mouseAction(itemAtPoint, GetPointWithinItemBounds(virtualPoint, itemAtPoint));
    }

    private static Point GetPointWithinItemBounds(Point virtualPoint, ITriggerListItem triggerObjectGroup)
    {
        if (triggerObjectGroup == null)
        {
            return virtualPoint;
        }

        // Only Y is shifted, because DoLayout places every item at x 0; virtual y 350 over an item
        // with top 300 gives 50.
        return new(virtualPoint.X, virtualPoint.Y - triggerObjectGroup.Bounds.Top);
    }

    private ITriggerListItem GetItemAtPoint(Point point)
    {
        // After DoLayout the items do not overlap, so at most one contains the point.
        return triggerListItems.FirstOrDefault(group => group.Bounds.Contains(point));
    }

    private Point GetVirtualPoint(Point point)
    {
        // A client y of 10 with AutoScrollPosition.Y at -120 gives a virtual y of 130.
        return new(point.X, point.Y - AutoScrollPosition.Y);
    }

    protected override void OnMouseDoubleClick(MouseEventArgs e)
    {
        base.OnMouseDoubleClick(e);
        DoMouseEvent(e.Location, (group, point) => group?.OnMouseDoubleClick(point));
    }

    protected override void OnMouseClick(MouseEventArgs e)
    {
        base.OnMouseClick(e);
        if (currentDraggingItem == null)
        {
            // Hit testing uses the current cursor position rather than the event's location.
            DoMouseEvent(PointToClient(Control.MousePosition), (item, point) =>
                                                               {
                                                                   if (item == null)
                                                                   {
                                                                       // A right click on empty space raises
                                                                       // TriggerRightClicked; other buttons on empty space
                                                                       // do nothing.
                                                                       if (e.Button == MouseButtons.Right)
                                                                       {
                                                                           NotifyRightClick();
                                                                       }

                                                                       return;
                                                                   }

                                                                   item.OnMouseClick(e.Button, point);
                                                               });
        }
    }

    protected override void OnClientSizeChanged(EventArgs e)
    {
        base.OnClientSizeChanged(e);
        // Every item is set to the full client width, and layout reruns only if some width
        // actually changed.
        bool layoutChange = false;
        foreach (ITriggerListItem triggerListItem in triggerListItems)
        {
            layoutChange |= triggerListItem.Width != ClientSize.Width;
            triggerListItem.Width = ClientSize.Width;
        }

        if (layoutChange)
        {
            DoLayout();
        }
    }

    public void NotifyRightClick()
    {
        TriggerRightClicked?.Invoke(this, EventArgs.Empty);
    }

    private void LoadGroups()
    {
        // A queued load can run after the control has been disposed.
        if (IsDisposed) { return; }
        SuspendLayout();
        try
        {
            RemoveGroups();
            triggerListItems = CreateGroups();
            // The subscription is replaced on each load so it watches only the current groups; a
            // collapse change in any of them re-lays out the list.
            whenCollapsedSubscription?.Dispose();
            whenCollapsedSubscription =
                viewModel
                    .TriggerGroupManager.Groups.Select(group => group.WhenCollapsedChanged)
                    .Merge()
                    .Subscribe(_ => DoLayout());
            DoLayout();
        }
        finally
        {
            ResumeLayout();
        }
    }

    /// <summary>
    /// Builds one header per section, in order of each section's first appearance, each followed by
    /// that section's object groups. It sums their heights to predict whether the vertical scroll
    /// bar will appear or disappear, and narrows or widens the items to match.
    /// </summary>
    private List<ITriggerListItem> CreateGroups()
    {
        int height = 0;

        List<IGrouping<PanelSection, IObjectGroup>> sectionedGroups =
            viewModel.TriggerGroupManager.Groups.GroupBy(group => group.Section).ToList();

        int widthAdjustment = 0;

        List<ITriggerListItem> groups = [];

        // Closure to avoid passing around the widthAdjustment
        void AdjustSize(int adjustment)
        {
            widthAdjustment = adjustment;
            int availableWidth = ClientSize.Width + adjustment;
            foreach (ITriggerListItem group in groups)
            {
                group.Width = availableWidth;
            }
        }

        foreach (IGrouping<PanelSection, IObjectGroup> sectionGroup in sectionedGroups)
        {
            groups.Add(new PanelSectionHeader(sectionGroup.First().Section, this, ClientSize.Width + widthAdjustment, viewModel.PanelSections));
            height += groups.Last().Height;
            foreach (IObjectGroup g in sectionGroup)
            {
                groups.Add(new TriggerObjectGroup(
                               ClientSize.Width + widthAdjustment,
                               this,
                               viewModel.Selection,
                               g,
                               viewModel.TriggerItemAdornerViewModel,
                               viewModel.TriggerGroupManager,
                               viewModel.TriggersMultiSelect,
                               viewModel.SelectionSynchronizer,
                               viewModel.TriggersUndoManager,
                               viewModel.Analytics
                           ));
                height += groups.Last().Height;
                // If there is no scroll bar yet and the content outgrows the view, the width
                // shrinks by the scroll bar's width. For example, heights 150 + 200 + 100 = 450 in
                // a client 400 tall trigger the shrink. Later calls repeat the same value.
                if (!VerticalScroll.Visible)
                {
                    if (height > ClientSize.Height)
                    {
                        AdjustSize(-MetroScrollBarRenderer.VerticalScrollBarWidth);
                    }
                }
            }
        }

        // If a scroll bar is showing but the content fits, the width is widened back by the scroll
        // bar's width.
        if (VerticalScroll.Visible)
        {
            if (ClientSize.Height > height)
            {
                AdjustSize(MetroScrollBarRenderer.VerticalScrollBarWidth);
            }
        }

        return groups;
    }

    private void DoLayout()
    {
        // Stacks the items at x 0; heights 30, 120 and 80 give tops 0, 30 and 150 and a scroll
        // height of 230.
        int y = 0;
        foreach (ITriggerListItem item in triggerListItems)
        {
            item.Location = new(0, y);
            y += item.Height;
        }

        UpdateAutoScrollSize(y);
        Invalidate();
    }

    private void RemoveGroups()
    {
        // Iterates over a copy because the loop removes from the list.
        foreach (ITriggerListItem item in triggerListItems.ToList())
        {
            triggerListItems.Remove(item);
            (item as IDisposable)?.Dispose();
        }

        currentItemUnderMouse?.ClearMouseState();
        currentItemUnderMouse = null;
        Invalidate();
    }

    /// <summary>
    /// Expands each group that holds one of the triggers, asking each group only once, then unions
    /// the bounds the items report and scrolls with force, so a range taller than the view still
    /// aligns its top.
    /// </summary>
    private void ScrollTriggersIntoView(ITrigger[] triggers)
    {
        List<Rectangle> bounds = new();
        IObjectGroup[] objectGroups =
            triggers.Select(trigger => trigger.Context.TriggerObjectGroup).Distinct().ToArray();

        foreach (IObjectGroup group in objectGroups)
        {
            group.Collapsed = false;
        }

        foreach (ITriggerListItem item in triggerListItems)
        {
            if (item.TryGetBounds(triggers, out Rectangle rect))
            {
                bounds.Add(rect);
            }
        }

        if (bounds.Count > 0)
        {
            ScrollBoundsIntoView(bounds.Aggregate(Rectangle.Union), true);
        }
    }

    private void ScrollGroupsIntoView(IObjectGroup[] objectGroups)
    {
        // Requested groups are matched to list items by comparing GroupingId with ObjectGroupId.
        Guid[] groupIds = objectGroups.Select(group => group.GroupingId).ToArray();

        // If none of the requested groups are in the list nothing is scrolled; Aggregate would throw.
        Rectangle[] groupBounds = triggerListItems
                              .OfType<TriggerObjectGroup>()
                              .Where(group => groupIds.Contains(group.ObjectGroupId)).Distinct().ToArray()
                              .Select(group => group.Bounds)
                              .ToArray();
        if (groupBounds.Length == 0) { return; }
        Rectangle rectangle = groupBounds.Aggregate(Rectangle.Union);

        ScrollBoundsIntoView(rectangle, force: true);
    }

    /// <summary>
    /// Without force, bounds taller than the view are ignored; with force, their top is aligned to
    /// the view. Otherwise the list scrolls by the smallest amount that shows the bounds: with the
    /// view at 120–520 and bounds at 500–560, it scrolls by 40 to 160–560.
    /// </summary>
    private void ScrollBoundsIntoView(Rectangle bounds, bool force = false)
    {
        if (VirtualRectangle.Height < bounds.Height && !force) { return; }
        if (bounds.Height > VirtualRectangle.Height)
        {
            //Only scroll to the top of the trigger if it is too large to fit in the window.
            AutoScrollPosition = new(0, bounds.Top);
            return;
        }

        if (!VirtualRectangle.Contains(bounds))
        {
            if (VirtualRectangle.Bottom < bounds.Bottom)
            {
                ScrollBy(bounds.Bottom - VirtualRectangle.Bottom);
            }
            else if (VirtualRectangle.Top > bounds.Top)
            {
                ScrollBy(bounds.Top - VirtualRectangle.Top);
            }
        }
    }

    protected override void OnPreviewKeyDown(PreviewKeyDownEventArgs e)
    {
        // Marking arrow keys as input keys stops focus navigation from taking them, so they reach
        // OnKeyDown.
        if (e.KeyCode is Keys.Left or Keys.Right or Keys.Up or Keys.Down)
        {
            e.IsInputKey = true;
        }
        else
        {
            base.OnPreviewKeyDown(e);
        }
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
        // The view model handles the key first; navigation and deletion keys then bring the
        // selection into view.
        viewModel.TriggerPanelKeyHandler.Handle(e);
        if (ShouldScrollTriggersIntoView(e.KeyCode))
        {
            viewModel.SelectionSynchronizer.ScrollSelectionIntoView();
        }

        base.OnKeyDown(e);
    }

    private bool ShouldScrollTriggersIntoView(Keys keyCode)
    {
        return keyCode switch
               {
                   Keys.Up => true,
                   Keys.Down => true,
                   Keys.Left => true,
                   Keys.Right => true,
                   Keys.Back => true,
                   Keys.Delete => true,
                   _ => false
               };
    }

    private void ScrollBy(int scrollAmount)
    {
        // -AutoScrollPosition.Y is the current offset; an offset of 120 plus 40 gives 160, and
        // negative amounts scroll up.
        AutoScrollPosition = new(0, -AutoScrollPosition.Y + scrollAmount);
    }

    private void UpdateAutoScrollSize(int height)
    {
        SuspendLayout();
        try
        {
            // Only the height matters; a width of 0 adds no horizontal scroll range.
            AutoScrollMinSize = new(0, height);
        }
        finally
        {
            ResumeLayout();
        }
    }
}
