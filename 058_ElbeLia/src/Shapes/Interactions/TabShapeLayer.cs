/*
 * Provides the editor layer for a tab shape. A mouse-up within the system double-click time of the
 * previous one, or over a drag edge, shows the tab's sub-slide unless the tab is being
 * text-edited. When the layer becomes selected, it notifies the parent TabsInteraction. Moving is
 * allowed only during drag-edge hit testing, and sizing is disabled.
 */
using Zaldaren.Drawing.Imaging;

using System.Windows.Forms;
using System;

namespace ElbeLia.Shapes.Interactions
{
    public sealed class TabShapeLayer : Zaldaren.Design.Shapes.Simple.Buttons.ButtonShapeLayer
    {
        /// <summary>
        /// True only while GetDragEdge runs the base hit test. CanMove reads it, so the tab counts
        /// as movable only inside that call.
        /// </summary>
        private bool gettingdragedge = false;

        public TabShapeLayer(Layers layers, Zaldaren.Design.IShape shape)
            : base(layers, shape)
        { }

        /// <summary>
        /// Time of the previous mouse-up. MinValue makes the first gap huge, so the first click
        /// never counts as a double click.
        /// </summary>
        private DateTime lastuptime = DateTime.MinValue;

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            // For example, with a double-click time of 500 ms, a mouse-up 300 ms after the
            // previous one shows the sub-slide.
            if ((DateTime.Now - lastuptime).TotalMilliseconds < SystemInformation.DoubleClickTime)
                ShowSubSlide();
            else if (DragEdge != Zaldaren.Drawing.Imaging.DragEdge.None)
                ShowSubSlide();

            // Updated after every mouse-up, including one that has just shown the sub-slide.
            lastuptime = DateTime.Now;
        }

        private void ShowSubSlide()
        {
            var tabshape = Shape as TabShape;
            if (tabshape != null && !tabshape.IsEditing)
                tabshape.ShowSubSlide();
        }

        protected override void SetSelectedCore(LayerSelectionEventArgs e)
        {
            // Captured before the base call changes Selected. Notification happens only on a
            // change into the selected state.
            var selectionChanged = Selected != e.Select;
            base.SetSelectedCore(e);
            if (selectionChanged)
            {
                if (Shape != null && Shape.Parent != null)
                {
                    var tabShape = Shape as TabShape;
                    if (Shape.Parent is TabsInteraction tabShapes && Selected)
                    {
                        tabShapes.NotifyTabSelected(tabShape);
                    }
                }
            }
        }

        public override bool CanMove => gettingdragedge;

        public override bool CanSize => false;

        protected override bool CanInlineEdit => true;

        public override bool CanSelect => true;

        /// <summary>
        /// Adds the Selected flag whenever this layer is selected.
        /// </summary>
        protected override PaintState GetPaintState(IImageContext imageContext, PaintState pstate)
        {
            var state = base.GetPaintState(imageContext, pstate);
            if (Selected)
                state |= PaintState.Selected;
            return state;
        }

        /// <summary>
        /// The base cursor is always replaced: the default arrow over the move area and an I-beam
        /// everywhere else.
        /// </summary>
        protected override Cursor GetDragCursor(DragEdge dragEdge, System.Windows.Forms.MouseEventArgs e)
        {
            var cursor = base.GetDragCursor(dragEdge, e);
            if (dragEdge == Zaldaren.Drawing.Imaging.DragEdge.Move)
                cursor = Cursors.Default;
            else
                cursor = Cursors.IBeam;
            return cursor;
        }

        /// <summary>
        /// The finally block clears the flag even if the base hit test throws, so CanMove cannot
        /// stay true.
        /// </summary>
        protected override Zaldaren.Drawing.Imaging.DragEdge GetDragEdge(int x, int y)
        {
            var dragEdge = default(Zaldaren.Drawing.Imaging.DragEdge);
            gettingdragedge = true;
            try
            {
                dragEdge = base.GetDragEdge(x, y);
            }
            finally
            {
                gettingdragedge = false;
            }
            return dragEdge;
        }

        /// <summary>
        /// The getter always reports centre, top and bottom handles, whatever was set. The setter
        /// only forwards to the base.
        /// </summary>
        public override Zaldaren.Drawing.Imaging.Handles SizeHandles
        {
            get{ return Handles.Center | Handles.SideT | Handles.SideB;}
            set{ base.SizeHandles = value;}
        }
    }
}
