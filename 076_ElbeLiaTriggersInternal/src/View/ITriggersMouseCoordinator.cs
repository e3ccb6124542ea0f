using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ElbeLia.Triggers.Internal.ViewModel;

namespace ElbeLia.Triggers.Internal.View
{
    /// <summary>
    /// A paintable, mouse-aware item in the trigger list, laid out by its Location and Width.
    /// </summary>
    internal interface ITriggerListItem
    {
        /// <summary>
        /// Gets the item's bounds; the complete rectangle. Includes its child item bounds.
        /// </summary>
        Rectangle Bounds { get; }

        /// <summary>
        /// Gets/Sets the Width of this item.
        /// </summary>
        int Width { get; set; }

        /// <summary>
        /// Gets the <see cref="ViewModel.PanelSection"/> this item belongs to.
        /// </summary>
        PanelSection PanelSection { get; }

        /// <summary>
        /// Gets/Sets this item's <see cref="Point"/> within a <see cref="TriggerListItemCollection"/>.
        /// </summary>
        Point Location { get; set; }

        /// <summary>
        /// Gets the item's <see cref="Bounds"/> height.
        /// </summary>
        int Height { get; }

        /// <summary>
        /// Paints the item.
        /// </summary>
        void Paint(Graphics graphics, Rectangle visibleBounds);

        /// <summary>
        /// Notifies this item of the mouse moving over its <see cref="Bounds"/>.
        /// </summary>
        void OnMouseMove(MouseButtons eButton, Point point, out bool dragStarted);

        /// <summary>
        /// Notifies this item of a <see cref="MouseButtons"/> press.
        /// </summary>
        void OnMouseDown(Point point, MouseButtons button);

        /// <summary>
        /// Clears any mouse state references.
        /// </summary>
        void ClearMouseState();

        /// <summary>
        /// Notifies this item of a mouse double-click.
        /// </summary>
        void OnMouseDoubleClick(Point point);

        /// <summary>
        /// Notifies this item of a mouse click.
        /// </summary>
        void OnMouseClick(MouseButtons button, Point point);

        /// <summary>
        /// Notification of classic view mode change.
        /// </summary>
        void ClassicViewChanged();

        /// <summary>
        /// Clears the child bounds state because this item's bounds were changed externally.
        /// </summary>
        void ClearChildBounds();

        /// <summary>
        /// Ends a drag at a point given in this item's own coordinates.
        /// </summary>
        void EndDrag(Point getPointWithinItemBounds);

        /// <summary>
        /// Gets the bounds covering the given triggers and returns false when this item does not
        /// contain them.
        /// </summary>
        bool TryGetBounds(ITrigger[] triggers, out Rectangle bounds);
    }

    /// <summary>
    /// Represents an child component item of a <see cref="TriggerObjectGroup"/>.
    /// </summary>
    internal interface ITriggerObjectGroupChildView
    {
        /// <summary>
        /// Gets the sizing state about this object.
        /// </summary>
        Size Size { get; }

        /// <summary>
        /// Gets whether this view contains the currently selected item, regardless of its visibility.
        /// </summary>
        bool ContainsSelectedItem { get; }

        /// <summary>
        /// Differs from ContainsSelectedItem, which also counts hidden selected children.
        /// </summary>
        bool IsSelected { get; }

        /// <summary>
        /// Measures this instance in a static environment.
        /// </summary>
        void Measure(Graphics graphics);

        /// <summary>
        /// Resizes this instance.
        /// </summary>
        void Resize(int updatedWidth, Graphics graphics);

        /// <summary>
        /// Paints this instance to the <see cref="Graphics"/> using the specified <see cref="TriggerGroup"/> start position.
        /// </summary>
        void Paint(Graphics graphics, TriggerItemData itemUnderMouse, IBlock blockUnderMouse, int triggerGroupStart, Rectangle paintBounds, bool isDragInProgress);

        /// <summary>
        /// The point uses the same coordinate space as Paint.
        /// </summary>
        void OnMouseDoubleClick(Point point);

        (IEnumerable<TriggerItemData> triggerItemsData, IEnumerable<BlockItemData> blockItemsData, IEnumerable<EnabledIconData> enabledIconData) GetChildData(int currentVerticalPosition);

        /// <summary>
        /// Paints the dragged trigger at the mouse's vertical position during a drag.
        /// </summary>
        void PaintDragItem(ITriggerItem triggerItem, Graphics graphics, int mouseLocationY);
    }
}
