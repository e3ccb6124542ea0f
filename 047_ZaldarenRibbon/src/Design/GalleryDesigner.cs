/*
 * Design-time support for a gallery whose items sit side by side. A mouse point is mapped to an
 * insertion index, and that index to a thin marker rectangle; both steps mirror for right-to-left
 * layout. Mouse-down on the scroll bar's up or down button scrolls by one small step instead of
 * reaching the base handler. Initialize caches the designer services and turns off border drawing.
 */
using System;
using System.Design;
using System.ComponentModel.Design;
using Zaldaren.Ribbon.Items.Menuing;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using Zaldaren.Ribbon.Controls;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Items.Containers;

namespace Zaldaren.Ribbon.Design
{
    internal class GalleryDesigner : ParentWidgetDesigner
    {
        #region Fields
        private IDesignerHost designerHost;
        private IComponentChangeService changeService;
        private ISelectionService selectionService;
        #endregion

        #region Initialization
        public override void Initialize(IComponent component)
        {
            base.Initialize(component);
            designerHost = (IDesignerHost)GetService(typeof(IDesignerHost));
            changeService = (IComponentChangeService)GetService(typeof(IComponentChangeService));
            selectionService = (ISelectionService)GetService(typeof(ISelectionService));

            DrawBorder = false;
        }
        #endregion

        #region Add Widget Core
        /// <summary>
        /// The marker is 4 pixels wide and centred on an item edge. An index inside the list marks
        /// that item's leading edge; an index equal to Count marks the last item's trailing edge.
        /// For example, left to right with X=10 and Width=40, index 0 gives X=8, and Count after
        /// that item gives X=48.
        /// </summary>
        protected override Rectangle GetMarkerBoundsFromInsertionIndex(int insertionIndex)
        {
            Rectangle bounds = Viewport.BoundsWithoutPadding;
            if (Viewport.RightToLeft)
            {
                if (insertionIndex < Viewport.Items.Count)
                    bounds = new Rectangle(Viewport.Items[insertionIndex].Bounds.Right - 2, Viewport.Items[insertionIndex].Bounds.Y, 4, Viewport.Items[insertionIndex].Bounds.Height);
                else
                    bounds = new Rectangle(Viewport.Items[insertionIndex - 1].Bounds.X - 2, Viewport.Items[insertionIndex - 1].Bounds.Y, 4, Viewport.Items[insertionIndex - 1].Bounds.Height);
            }
            else
            {
                if (insertionIndex < Viewport.Items.Count)
                    bounds = new Rectangle(Viewport.Items[insertionIndex].Bounds.X - 2, Viewport.Items[insertionIndex].Bounds.Y, 4, Viewport.Items[insertionIndex].Bounds.Height);
                else
                    bounds = new Rectangle(Viewport.Items[insertionIndex - 1].Bounds.Right - 2, Viewport.Items[insertionIndex - 1].Bounds.Y, 4, Viewport.Items[insertionIndex - 1].Bounds.Height);
            }
            return bounds;
        }

        protected override int GetInsertionIndexFromPoint(Point position)
        {
            // An empty gallery yields -1; otherwise 0 is returned when the point is over no
            // visible, sited item.
            int insertionIndex = (Viewport.Items.Count == 0) ? -1 : 0;
            foreach (WidgetBase widget in Viewport.Items)
            {
                if (!widget.Visible || widget.Site == null)
                    continue;
                
                Rectangle bounds = widget.Bounds;
                if (bounds.Contains(position))
                {
                    insertionIndex = Viewport.Items.IndexOf(widget);
                    if (Viewport.RightToLeft)
                    {
                        // The item's horizontal centre decides before or after. With X=10 and
                        // Width=40 the centre is 30, so left to right a point at X=25 keeps the
                        // item's index and X=35 yields index+1. Right to left, the halves swap.
                        if (position.X >= (bounds.X + (bounds.Width / 2)))
                            // it goes where we found it, its right of center
                            break;

                        //  its left of center, add 1 so that it will go after the current index
                        insertionIndex++;
                    }
                    else
                    {
                        if (position.X <= (bounds.X + (bounds.Width / 2)))
                            // it goes where we found it, its left of center
                            break;

                        //  its right of center, add 1 so that it will go after the current index
                        insertionIndex++;
                    }
                    break;
                }
            }
            return insertionIndex;
        }
        #endregion

        #region Mouse Events
        protected internal override void OnMouseDown(Point position)
        {
            // The scroll buttons are tested first, so a click on them scrolls rather than selects,
            // and return skips the base mouse-down.
            if (Viewport.ScrollBar.UpButtonBounds.Contains(position))
            {
                Viewport.ScrollBar.AnimateScroll(-Viewport.ScrollBar.SmallChange);
                return;
            }
            else if (Viewport.ScrollBar.DownButtonBounds.Contains(position))
            {
                Viewport.ScrollBar.AnimateScroll(Viewport.ScrollBar.SmallChange);
                return;
            }
            base.OnMouseDown(position);
        }
        #endregion

        #region Required Properties
        private Gallery Viewport
        {
            get
            {
                return Component as Gallery;
            }
        }
        #endregion
    }
}
