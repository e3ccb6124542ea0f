/*
 * Lets the user reorder an ItemsControl's items by dragging elements of type T whose DataContext
 * is a TU. A press records the item under the cursor. A drag starts once the cursor leaves a small
 * threshold rectangle while still over that item: an adorner painted from the item is added and
 * DoDragDrop blocks until the drag ends. During the drag, GiveFeedback moves the adorner and sets
 * the item under the cursor, which yields an insertion index and a separator Y reported through
 * dropLocationChanged. On drop, onDrop receives the old and new indices unless they match, then
 * the cursor, adorner and callbacks are reset with null.
 */
using Zaldaren;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace Zaldaren.Wpf.View
{
    public sealed class ItemsControlDragDropManager<T, TU> where T : FrameworkElement where TU : class, IDragDropItem
    {
        /// <summary>
        /// Extra height added to the adorner beyond the dragged element's rendered height.
        /// </summary>
        const int ExtraOverlayPadding = 3;
        FrameworkElement itemBeingDragged;
        FrameworkElement itemUnderDragCursor;
        bool canInitiateDrag;
        DragAdorner dragAdorner;
        ItemsControl itemsControl;
        Point mouseDownLocation;
        bool hasDropped;
        /// <summary>
        /// Insertion index, where Items.Count means after the last item; null until a separator has
        /// been computed in the current drag.
        /// </summary>
        int? dropIndex;

        readonly Action<OnDragDroppedEventArgs> onDrop;
        readonly Action<double?> dropLocationChanged;
        readonly Action<FrameworkElement> itemBeingDraggedUpdated;
        readonly IDragAdornerViewConstants dragAdornerViewConstants;

        public bool IsDragDropAllowed { get; set; }

        /// <summary>
        /// Setter only; every assignment recomputes the drop index and separator position.
        /// </summary>
        FrameworkElement ItemUnderDragCursor
        {
            set
            {
                itemUnderDragCursor = value;
                UpdateDropSeparator();
            }
        }

        public ItemsControlDragDropManager(
            ItemsControl listView,
            Action<OnDragDroppedEventArgs> onDrop,
            Action<double?> dropLocationChanged,
            Action<FrameworkElement> itemBeingDraggedUpdated,
            IDragAdornerViewConstants dragAdornerViewConstants)
        {
            this.onDrop = onDrop;
            this.dropLocationChanged = dropLocationChanged;
            this.itemBeingDraggedUpdated = itemBeingDraggedUpdated;
            this.dragAdornerViewConstants = dragAdornerViewConstants;
            canInitiateDrag = false;
            IsDragDropAllowed = true;
            Initialize(listView);
        }

        void Initialize(ItemsControl control)
        {
            itemsControl = control;
            // With a null control no handlers are attached, so the manager does nothing.
            if (itemsControl is null)
                return;

            itemsControl.AllowDrop = true;


            itemsControl.PreviewMouseLeftButtonDown += PreviewMouseLeftButtonDown;
            itemsControl.PreviewMouseMove += PreviewMouseMove;
            itemsControl.GiveFeedback += GiveFeedback;
            itemsControl.Drop += Drop;
        }

        void UpdateDropSeparator()
        {
            if (itemUnderDragCursor is null)
                return;

            // Hovering over the dragged item itself leaves the previous drop index and separator
            // unchanged.
            if (itemUnderDragCursor == itemBeingDragged)
                return;
            var point = MouseUtilities.GetMousePosition(itemUnderDragCursor);
            // Maps the element back to its index through its DataContext; -1 means it is not a
            // container for an item, and nothing changes.
            var container = itemsControl.ItemContainerGenerator.ContainerFromItem(itemUnderDragCursor.DataContext as TU);
            var dropIndex1 = itemsControl.ItemContainerGenerator.IndexFromContainer(container);
            if (dropIndex1 == -1)
                return;

            // The lower half of an item means insert after it. For example, with an item at index
            // 2 and 20 high, a pointer at Y 12 gives drop index 3.
            if (point.Y > itemUnderDragCursor.ActualHeight / 2)
                dropIndex1++;

            dropIndex = dropIndex1;

            Point GetContainerOrigin(Visual containerFromIndex) =>
                containerFromIndex.TransformToAncestor(itemsControl).Transform(new Point(0, 0));

            // An index past the last item puts the separator at the bottom edge of the last
            // container.
            if (dropIndex1 == itemsControl.Items.Count)
            {
                var container1 = itemsControl.ItemContainerGenerator.ContainerFromIndex(itemsControl.Items.Count - 1) as FrameworkElement;
                var origin1 = GetContainerOrigin(container1);
                dropLocationChanged(origin1.Y + container1.ActualHeight);
                return;
            }

            // Otherwise the separator sits at the top edge of the container now at that index.
            var container2 = itemsControl.ItemContainerGenerator.ContainerFromIndex(dropIndex1) as FrameworkElement;
            var origin2 = GetContainerOrigin(container2);
            dropLocationChanged(origin2.Y);
        }

        void GiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
            UpdateDragAdornerLocation();
            Mouse.OverrideCursor = Cursors.SizeNS;
            // Marked handled so the default drag cursors do not replace the SizeNS cursor.
            e.Handled = true;
        }

        FrameworkElement GetItemUnderCursor()
        {
            var mousePosition = itemsControl.TranslatePoint(MouseUtilities.GetMousePosition(itemsControl), itemsControl);
            return ItemUnderCursor(mousePosition);
        }

        /// <summary>
        /// The filter records the first T it is offered and stops the walk. The result callback
        /// fills the element only if the filter found none and the hit visual is itself a T. Null
        /// means no T was found.
        /// </summary>
        FrameworkElement ItemUnderCursor(Point ptInItem)
        {
            T element = null;
            VisualTreeHelper.HitTest(itemsControl,
                o =>
                {
                    element = o as T;
                    if (element is null)
                        return HitTestFilterBehavior.Continue;
                    return HitTestFilterBehavior.Stop;
                },
                result =>
                {
                    if (element is null)
                        element = result.VisualHit as T;

                    if (element is null)
                        return HitTestResultBehavior.Continue;

                    return HitTestResultBehavior.Stop;
                },
                new PointHitTestParameters(ptInItem));

            return element;
        }

        void PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            itemBeingDragged = GetItemUnderCursor();
            // A drag can start only when dragging is allowed and the press landed on an item;
            // otherwise the press point is set to (-1, -1).
            canInitiateDrag = IsDragDropAllowed && itemBeingDragged != null;
            mouseDownLocation = canInitiateDrag ? MouseUtilities.GetMousePosition(itemsControl) : new Point(-1, -1);
        }

        void PreviewMouseMove(object sender, MouseEventArgs e)
        {
            AdornerLayer adornerLayer;

            // IsInvalidDrag is checked last because it has a side effect: when the pointer is no
            // longer over the pressed item, it cancels the pending drag.
            if (Mouse.LeftButton != MouseButtonState.Pressed || !canInitiateDrag || !HasCursorLeftDragThreshold() || itemBeingDragged is null || IsInvalidDrag())
            {
                e.Handled = false;
                return;
            }

            // The adorner is painted from the parent of the dragged element's nearest
            // ContentPresenter ancestor.
            adornerLayer = InitializeAdornerLayer(itemBeingDragged.FindParent<ContentPresenter>().Parent as UIElement);

            var id = itemBeingDragged.DataContext as TU;
            if (id != null)
                id.Dragging = true;
            InitializeDragOperation();
            // DoDragDrop blocks until the drag ends. If the Drop handler did not run, for example
            // after a release outside the control, Drop is called here so the last computed drop
            // index is still applied.
            DragDrop.DoDragDrop(itemsControl, itemBeingDragged, DragDropEffects.Move);
            if (!hasDropped)
                Drop(null, null);
            FinishDragOperation();
            if (id != null)
                id.Dragging = false;

            void InitializeDragOperation()
            {
                // Clearing the flag stops later mouse moves from starting a second drag before
                // this one finishes.
                canInitiateDrag = false;
                hasDropped = false;
                dropIndex = null;
                itemBeingDraggedUpdated(itemBeingDragged);
            }

            void FinishDragOperation()
            {
                Mouse.OverrideCursor = null;
                // Setting null skips separator recalculation, since UpdateDropSeparator returns
                // early on null.
                ItemUnderDragCursor = null;

                if (adornerLayer is not null)
                {
                    adornerLayer.Remove(dragAdorner);
                    dragAdorner = null;
                }

                itemBeingDraggedUpdated(null);
                dropLocationChanged(null);
            }

            bool IsInvalidDrag()
            {
                if (itemBeingDragged != GetItemUnderCursor())
                {
                    canInitiateDrag = false;
                    itemBeingDragged = null;
                    return true;
                }
                return false;
            }

            bool HasCursorLeftDragThreshold()
            {
                if (itemBeingDragged is null)
                    return false;

                var bounds = VisualTreeHelper.GetDescendantBounds(itemsControl);
                // The press point in the dragged item's coordinates gives its distances to the
                // item's top and bottom edges.
                var posToDragItem = itemsControl.TranslatePoint(mouseDownLocation, itemBeingDragged);
                var heightOfRegion = Math.Abs(posToDragItem.Y);
                var heightOfRegion1 = Math.Abs(itemBeingDragged.ActualHeight - posToDragItem.Y);
                var nearestEdgeDistance = Math.Min(heightOfRegion, heightOfRegion1);
                var width = SystemParameters.MinimumHorizontalDragDistance * 2;
                // The vertical half-height is capped by the distance to the nearest item edge, so
                // the rectangle never reaches past the item. For example, a system distance of 4
                // with a press 2 below the top gives a rectangle 4 high, while its width is twice
                // the horizontal minimum.
                var min = Math.Min(SystemParameters.MinimumVerticalDragDistance, nearestEdgeDistance);
                var heightOfRectangle = min * 2;
                var thresholdRectangleSize = new Size(width, heightOfRectangle);
                var dragStartingRectangle = new Rect(mouseDownLocation, thresholdRectangleSize);
                // Offsets the rectangle so it is centred on the press point.
                dragStartingRectangle.Offset(-thresholdRectangleSize.Width / 2, -thresholdRectangleSize.Height / 2);
                var mousePos = MouseUtilities.GetMousePosition(itemsControl);
                return dragStartingRectangle.Contains(mousePos) == false;
            }
        }

        void Drop(object sender, DragEventArgs e)
        {
            hasDropped = true;
            // -1 stands for no computed drop index, and such drops are ignored, as are drops onto
            // the item's own index.
            var beingDroppedOnIndex = dropIndex ?? -1;
            var currentIndex = (itemBeingDragged?.DataContext as TU)?.Index ?? -1;
            if (currentIndex == beingDroppedOnIndex || beingDroppedOnIndex == -1)
                return;

            onDrop(new OnDragDroppedEventArgs(currentIndex, beingDroppedOnIndex));
            dropLocationChanged(null);
        }

        AdornerLayer InitializeAdornerLayer(UIElement itemToDrag)
        {
            Adorner CreateDragAdorner(UIElement item)
            {
                var viewBrush = new VisualBrush(item) { Stretch = Stretch.None };
                var adornerSize = new Size(item.RenderSize.Width, item.RenderSize.Height + ExtraOverlayPadding);
                return dragAdorner = new DragAdorner(itemsControl, adornerSize, viewBrush, dragAdornerViewConstants)
                {
                    Visibility = Visibility.Visible
                };
            }
            var adornerLayer = AdornerLayer.GetAdornerLayer(itemsControl);
            adornerLayer.UseLayoutRounding = true;
            adornerLayer.Add(CreateDragAdorner(itemToDrag));
            // The start point is reset to the cursor position at drag start, and the adorner's
            // offset is measured from it.
            mouseDownLocation = MouseUtilities.GetMousePosition(itemsControl);
            return adornerLayer;
        }

        void UpdateDragAdornerLocation()
        {
            if (dragAdorner is null)
                return;
            var cursorPosition = MouseUtilities.GetMousePosition(itemsControl);
            var itemPosition = itemBeingDragged.TranslatePoint(new Point(0, 0), itemsControl);
            // The adorner's Y is the item's top plus the cursor's movement since drag start, kept
            // between 0 and the control height minus the adorner height. For example, an item top
            // of 40, a start Y of 50 and a cursor at 70 give 60.
            var yPosition = MathEx.Constrain((itemPosition.Y + cursorPosition.Y) - mouseDownLocation.Y, 0, itemsControl.ActualHeight - dragAdorner.ActualHeight);
            dragAdorner.SetOffsets(itemPosition.X, yPosition);

            // Above the control, the first container is targeted; its negative relative Y then
            // yields drop index 0.
            if (cursorPosition.Y <= 0)
            {
                ItemUnderDragCursor = itemsControl.ItemContainerGenerator.ContainerFromIndex(0) as FrameworkElement;
                return;
            }

            // Below the control, the last container is targeted, giving an index after the last
            // item.
            if (cursorPosition.Y >= itemsControl.ActualHeight)
            {
                ItemUnderDragCursor = itemsControl.ItemContainerGenerator.ContainerFromIndex(itemsControl.Items.Count - 1) as FrameworkElement;
                return;
            }

            // Hit-tests at the item's X so the pointer's horizontal position doesn't matter; if
            // nothing is hit, the previous target is kept.
            var itemMouseIsOver = ItemUnderCursor(new Point(itemPosition.X, cursorPosition.Y));
            if (itemMouseIsOver is not null)
                ItemUnderDragCursor = itemMouseIsOver;
        }
    }
}
