using Zaldaren.Design.Ai;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Timeline.Model;
using System;
using System.Drawing;
using System.Windows.Forms;
using static Zaldaren.Drawing.Imaging.ImagingHelper;

namespace Zaldaren.Design.Shapes.Simple.Buttons
{
    /// <summary>
    /// Defines a class that represents the <see cref="CheckBoxShape"/> layer.
    /// </summary>
    public sealed class CheckBoxShapeLayer : DrawingShapeLayer
    {
        /// <summary>
        /// Gets a value indicating if there is transparency in the object.
        /// </summary>
        protected override bool HasTransparentFill => false;

        protected override PaintState GetPaintState(IImageContext imageContext, PaintState pstate)
        {
            // v5.0
            // Strip off do not render, it will cause the transparent checkbox to not draw anything...
            return base.GetPaintState(imageContext, pstate) & ~PaintState.DoNotRenderSource;
        }

        /// <summary>
        /// Overlays the given e.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaintOverlay(PaintLayerEventArgs e)
        {
        }

        protected override bool SupportsAutofit
        {
            get { return true; }
        }


        /// <summary>
        /// Called when the left mouse button is released.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            // The check only toggles on a click that did not drag the shape, so moving the shape
            // never changes its checked state.
            if (!HasMoved && CheckContains(e.X, e.Y))
            {
                var checkBox = ((ICheckBoxShape)Shape);
                checkBox.Checked = !checkBox.Checked;
            }

            // The base runs after the toggle, so base mouse-up handling sees the new checked
            // value.
            base.OnMouseUp(e);
        }

        /// <summary>
        /// Hit tests.
        /// </summary>
        protected override DragEdge GetDragEdge(int x, int y)
        {
            var dedge = base.GetDragEdge(x, y);
            if (dedge == DragEdge.Move)
            {
                // Clicks in the check area and the margin beside it get DragEdge.None, so they do not
                // start a move and the check can be toggled.
                RectangleF rect = Location.NormalizeRectangle();

                // Make a minimum hitbox around the checkboxes.
                if (((ICheckBoxShape)Shape).RightToLeft)
                {
                    if (x > rect.Right - ((ICheckBoxShape)Shape).Margins.Right - ((ICheckBoxShape)Shape).TextMarginRight)
                    {
                        dedge = DragEdge.None;
                    }
                }
                else
                {

                    if (x < rect.Left + ((ICheckBoxShape)Shape).Margins.Left + ((ICheckBoxShape)Shape).TextMarginLeft)
                    {
                        dedge = DragEdge.None;
                    }
                }
            }

            return dedge;
        }

        protected override Cursor GetDragCursor(DragEdge dragEdge, MouseEventArgs e)
        {
            if (dragEdge == DragEdge.None)
            {
                // The hand cursor only shows over the box itself and not over the whole margin
                // that isn't draggable.
                if (CheckContains(e.X, e.Y))
                {
                    return Cursors.Hand;
                }
            }

            return base.GetDragCursor(dragEdge, e);
        }

        /// <summary>
        /// Returns true if the given X,Y is inside of the checkbox. Returns false otherwise.
        /// Used for onclick.
        /// </summary>
        /// <returns>True if contained.</returns>
        private bool CheckContains(float x, float y)
        {
            if (Shape.IsStateShape)
            {
                // Never contains on states - only the default state...
                return false;
            }

            RectangleF rect = Location.NormalizeRectangle();

            // Use rect.X, rect.Y - the actual location of the shape on the screen...
            if (Rotated)
            {
                // The point is rotated back around the shape's centre, so the test can use a
                // rectangle that isn't rotated.
                PointF p = ImagingHelper.RotatePoint(new PointF(x, y), new PointF((rect.Left + rect.Width / 2), ((rect.Top) + (rect.Height / 2))), -Rotation);
                x = (float)p.X;
                y = (float)p.Y;
            }

            ICheckBoxShape check = Shape as ICheckBoxShape;
            if (check != null)
            {
                // Changed for Zaldaren.Design v2.51 due to padding round as well.
                int left = check.CheckBoxLeftMargin;
                int checkSize = CheckBoxShapeRenderer.GetCheckSize(check.Style, (int)Math.Min(Width, Height));

                if (check.RightToLeft)
                {
                    // In right-to-left, CheckBoxLeftMargin is the right-hand end of the box, so
                    // the box starts one check size before it.
                    left = left - checkSize;
                }

                RectangleF checkRect = new RectangleF(
                    rect.Left + left,
                    rect.Top + ((Height - checkSize) / 2),
                    checkSize,
                    checkSize);

                return checkRect.Contains(x, y);
            }

            return false;
        }

        /// <summary>
        /// Creates a new instance of <see cref="CheckBoxShapeLayer"/>.
        /// </summary>
        public CheckBoxShapeLayer(Layers layers, IShape shape)
            : base(layers, shape)
        { }
    }
}
