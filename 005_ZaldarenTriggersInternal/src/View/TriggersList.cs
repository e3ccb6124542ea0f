/*
 * Owner-drawn, scrollable list of trigger object groups. Initialize connects it to a view model:
 * the group manager's Rebuilt event recreates the group views through LoadGroups, its Sorted event
 * reorders them through SortGroups, and the selection synchronizer asks for the selected trigger
 * to be scrolled into view. DoLayout stacks the groups in virtual coordinates that ignore
 * scrolling and sets the scrollable height. Painting and mouse handling convert between client and
 * virtual coordinates through AutoScrollPosition, and mouse events go to the group under the
 * pointer with points relative to that group's top.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Reactive.Disposables;
using System.Windows.Forms;
using Zaldaren.Collections.Generic;
using Zaldaren.Triggers.Internal.ViewModel;
using Zaldaren.Windows.Forms;
using ControlsExtensions = Zaldaren.Windows.Forms.ControlsExtensions;

namespace Zaldaren.Triggers.Internal.View
{
    internal sealed class TriggersList : TriggerViewBase, ITriggersList, ITriggersControlsProvider
    {
        internal ToolTip ToolTip { get; } = new ToolTip();
        private TriggersListViewModel viewModel;
        private readonly List<TriggerObjectGroup> objectGroups = new List<TriggerObjectGroup>();
        /// <summary>
        /// Kept so that Dispose can end the subscription made in Initialize.
        /// </summary>
        private IDisposable scrollIntoViewSubscription;
        /// <summary>
        /// Remembers the group last found under the pointer, so its mouse state can be cleared when
        /// the pointer moves to another group or leaves the control.
        /// </summary>
        private TriggerObjectGroup currentGroupUnderMouse;
        public event EventHandler TriggerRightClicked;


        /// <summary>
        /// The visible area in virtual coordinates. AutoScrollPosition.Y is zero or negative, so
        /// when scrolled down 100 pixels this rectangle spans 100 to 100 + Height.
        /// </summary>
        private Rectangle VirtualRectangle => new Rectangle(0, -AutoScrollPosition.Y, Width, Height);

        protected override void OnScroll(ScrollEventArgs se)
        {
            base.OnScroll(se);

            // OnPaint places the groups from the scroll position, so every scroll needs a repaint.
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

            // Managed cleanup runs only on an explicit Dispose, not on the finalizer path.
            if (!disposing)
                return;

            scrollIntoViewSubscription?.Dispose();

            ToolTip.Dispose();
            RemoveGroups();
        }

        /// <summary>
        /// Must run before keys, debug-setting changes or manager events reach the control, because
        /// those paths dereference viewModel.
        /// </summary>
        internal void Initialize(TriggersListViewModel initialViewModel)
        {
            this.viewModel = initialViewModel;

            initialViewModel.TriggerGroupManager.Rebuilt += (_, __) => OnTriggerGroupManagerOnRebuilt();
            initialViewModel.TriggerGroupManager.Sorted += (_, __) => OnTriggerGroupManagerOnSorted();
            scrollIntoViewSubscription = initialViewModel.SelectionSynchronizer.WhenScrollSelectionIntoView.Subscribe(_ => ScrollSelectionIntoView());
        }

        public Point GetCurrentMousePositionWithinGroupBounds(TriggerObjectGroup group)
        {
            var mousePositionWithinControl = PointToClient(MousePosition);

            var virtualPoint = GetVirtualPoint(mousePositionWithinControl);

            // Converts the screen pointer to client coordinates, then to virtual ones, and then
            // subtracts the group's X and Y to make the point group-local.
            return new Point(virtualPoint.X - group.Bounds.X, virtualPoint.Y - group.Bounds.Y);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            var virtualRectangle = new Rectangle(0, -AutoScrollPosition.Y, Width, Height);

            // The early return relies on objectGroups being in top-to-bottom order, as DoLayout
            // places them.
            foreach (var group in objectGroups)
            {
                // if the top of this group is lower than the visible control height, then we're done
                if (group.Bounds.Top > virtualRectangle.Bottom)
                    return;

                if (group.Bounds.IntersectsWith(virtualRectangle))
                {
                    var state = e.Graphics.BeginContainer();

                    // Disposing the wrapper calls EndContainer, so one group's translation never
                    // carries over to the next group.
                    using (Disposable.Create(() => e.Graphics.EndContainer(state)))
                    {
                        // calculate the bounds of the visible area of the group
                        e.Graphics.TranslateTransform(0, group.Bounds.Top - virtualRectangle.Top);

                        var rectangle = Rectangle.Intersect(virtualRectangle, group.Bounds);

                        // Example: a group with top 80 and height 100, with the visible area at
                        // 100..400, is translated by -20. The intersection is 100..180, so the
                        // paint rectangle is 20..100 in group-local coordinates.
                        var paintRectangle = Rectangle.FromLTRB(rectangle.Left, rectangle.Top - group.Bounds.Top, rectangle.Right, rectangle.Bottom - group.Bounds.Top);

                        group.Paint(e, paintRectangle);
                    }
                }
            }
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);

            // redraw to remove the focused highlight state

            Invalidate();
        }

        protected override void OnDebugRenderingSettingsChanged()
        {
            base.OnDebugRenderingSettingsChanged();

            LoadGroups();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            DoMouseEvent(e, (group, point) => group.OnMouseDown(point));
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            var virtualPoint = GetVirtualPoint(new Point(e.X, e.Y));
            // The old group's state is cleared, and the group is looked up again, only when the
            // pointer leaves the current group. The new value is null over empty space below the
            // last group.
            if (currentGroupUnderMouse == null || currentGroupUnderMouse.Bounds.Contains(virtualPoint) == false)
            {
                currentGroupUnderMouse?.ClearMouseState();
                currentGroupUnderMouse = GetGroupAtPoint(virtualPoint);
            }

            DoMouseEvent(e, (group, point) => @group.OnMouseMove(e.Button, point));
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            DoMouseEvent(e, (group, point) => group.OnMouseUp(point));
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);

            if (currentGroupUnderMouse != null)
            {
                currentGroupUnderMouse.ClearMouseState();
                Invalidate();
            }

            currentGroupUnderMouse = null;
        }

        private void DoMouseEvent(MouseEventArgs e, Action<TriggerObjectGroup, Point> mouseAction)
        {
            DoMouseEvent(new Point(e.X, e.Y), mouseAction);
        }

        private void DoMouseEvent(Point point, Action<TriggerObjectGroup, Point> mouseAction)
        {
            // Example: scrolled 100 pixels, a click at client y 20 becomes virtual y 120, and a
            // group with top 100 receives y 20. X passes through unchanged, and nothing happens
            // when no group contains the point.
            var virtualPoint = GetVirtualPoint(point);
            var group = GetGroupAtPoint(virtualPoint);

            if (group == null) return;

            mouseAction(group, GetPointWithinGroupBounds(virtualPoint, group));
        }

        private static Point GetPointWithinGroupBounds(Point virtualPoint, TriggerObjectGroup triggerObjectGroup)
            => new Point(virtualPoint.X, virtualPoint.Y - triggerObjectGroup.Bounds.Top);

        private TriggerObjectGroup GetGroupAtPoint(Point point) 
            => objectGroups.FirstOrDefault(group => group.Bounds.Contains(point));

        private Point GetVirtualPoint(Point point)
            => new Point(point.X, point.Y - AutoScrollPosition.Y);

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);

            // EventArgs carries no coordinates, so the pointer position is read and converted to
            // client coordinates here.
            DoMouseEvent(PointToClient(MousePosition), (group, point) => group.OnClick(point));
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);

            DoMouseEvent(e, (group, point) => group.OnMouseDoubleClick(point));
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);

            // Right clicks raise TriggerRightClicked before the click is forwarded to the group.
            if (e.Button == MouseButtons.Right)
                NotifyRightClick();

            DoMouseEvent(e, (group, point) => group.OnMouseClick(e.Button, point));
        }

        protected override void OnClientSizeChanged(EventArgs e)
        {
            base.OnClientSizeChanged(e);

            // Each group gets the new client width before DoLayout restacks the groups by their
            // current heights.
            foreach (var group in objectGroups)
                group.Width = ClientSize.Width;

            DoLayout();
        }

        public void NotifyRightClick() => TriggerRightClicked?.Invoke(this, EventArgs.Empty);

        private void OnTriggerGroupManagerOnRebuilt()
        {
            this.InvokeIfRequired(() =>
            {
                LoadGroups();

                ScrollSelectionIntoView();
            });
        }

        private void OnTriggerGroupManagerOnSorted()
        {
            this.InvokeIfRequired(() =>
            {
                SortGroups();

                ScrollSelectionIntoView();
            });
        }

        private void LoadGroups()
        {
            SuspendLayout();

            try
            {
                // Disposes the existing views and makes one new view per manager group, in the
                // manager's order. Each view receives the selection, the list itself and DoLayout.
                RemoveGroups();

                foreach (var objectGroup in viewModel.TriggerGroupManager.Groups)
                {
                    var objectGroupView = new TriggerObjectGroup(viewModel.Selection, objectGroup, ClientSize.Width, this,
                        DoLayout);

                    objectGroups.Add(objectGroupView);
                }

                DoLayout();
            }
            finally
            {
                ResumeLayout();
            }
        }

        private void SortGroups()
        {
            SuspendLayout();
            
            try
            {
                // Maps each GroupingId to its position in the manager's Groups. Duplicate ids make
                // ToDictionary throw, and a view whose id is absent makes the comparison throw
                // KeyNotFoundException.
                var indexDictionary = viewModel.TriggerGroupManager.Groups.Select((item, index) => new { item.GroupingId, index }).ToDictionary(pair => pair.GroupingId, pair => pair.index);

                objectGroups.Sort((group1, group2) => indexDictionary[group1.ObjectGroupId].CompareTo(indexDictionary[group2.ObjectGroupId]));

                DoLayout();
            }
            finally
            {
                ResumeLayout();
            }

            Invalidate();
        }

        private void DoLayout()
        {
            var y = 0;

            foreach (var group in objectGroups)
            {
                group.Location = new Point(0, y);
                // Groups are placed with no gaps. Heights 50 and 80 give tops 0 and 50 and an
                // AutoScrollMinSize height of 130, which sets the scroll range.
                y += group.Height;
            }

            AutoScrollMinSize = new Size(0, y);
        }

        private void RemoveGroups()
        {
            // Iterates a copy, because removing items from objectGroups while enumerating it would
            // throw.
            foreach (var group in objectGroups.ToList())
            {
                objectGroups.Remove(group);
                group.Dispose();
            }

            Invalidate();
        }

        private void ScrollSelectionIntoView()
        {
            // Returns without scrolling when no trigger is selected, when its context, group or
            // view can't be found, or when its selected bounds already fit in the visible area.
            var trigger = viewModel.Selection.CurrentTrigger;

            if (trigger == null) return;

            var selectedGroup = viewModel.TriggerGroupManager.GetTriggerContext(trigger)?.TriggerObjectGroup;

            if (selectedGroup == null) return;

            var groupView = objectGroups.FirstOrDefault(group => group.ObjectGroupId.Equals(selectedGroup.GroupingId));

            if (groupView == null) return;

            var bounds = groupView.SelectedBounds;

            if (VirtualRectangle.Contains(groupView.SelectedBounds)) return;

            // When the selection reaches below the view, scrolls just far enough to bring its
            // bottom to the bottom edge. With the view at 100..400 and a selection bottom of 450,
            // it scrolls by 50.
            if (VirtualRectangle.Bottom < groupView.SelectedBounds.Bottom)
                ScrollBy(bounds.Bottom - VirtualRectangle.Bottom);
            else if (VirtualRectangle.Top > groupView.Bounds.Top)
                ScrollBy(bounds.Top - VirtualRectangle.Top);
        }

        protected override void OnPreviewKeyDown(PreviewKeyDownEventArgs e)
        {
            // Override preview of the Up and Down arrow keys to prevent the 
            // item selection in the list from changing when pressing the keys

            if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down)
                e.IsInputKey = true;
            else
                base.OnPreviewKeyDown(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Keys go to the view model's panel key handler first, then to the base handling.
            viewModel.TriggerPanelKeyHandler.Handle(e);

            base.OnKeyDown(e);

        }

        private void ScrollBy(int scrollAmount)
        {
            // AutoScrollPosition reads back as a negative value but is set with positive offsets.
            // At offset 100, scrolling by 50 sets 150.
            AutoScrollPosition = new Point(0, -AutoScrollPosition.Y + scrollAmount);
        }
    }
}
