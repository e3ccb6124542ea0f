/*
 * Editor layer for a radio-button shape that maps mouse positions to parts of the shape and turns
 * clicks on the radio mark into changes of the shape's Checked state. CheckContains undoes any
 * rotation, then tests the point against a square mark placed by margin, style and right-to-left
 * setting. OnMouseUp and GetDragCursor both rely on that test. GetDragEdge turns the move area
 * beside the text into a Text edge, where the cursor becomes a hand over the mark.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;
using Zaldaren.Model;

namespace Zaldaren.Design.Shapes.Simple.Buttons
{
    public class RadioButtonShapeLayer : DrawingShapeLayer
    {
        protected override bool HasTransparentFill {get { return false; }}

        protected override PaintState GetPaintState(IImageContext imageContext, PaintState pstate)
        {
            // Removes the Drag flag from whatever state the base layer reports.
            return base.GetPaintState(imageContext, pstate) & ~PaintState.Drag;
        }

        /// <summary>
        /// Empty override, so the base overlay drawing is not called for this shape.
        /// </summary>
        protected override void OnPaintOverlay(PaintLayerEventArgs e) { }

        protected override bool SupportsAutofit { get { return true; } }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // HasMoved keeps the end of a drag from counting as a click.
            if (!HasMoved &&CheckContains(e.X, e.Y))
            {
                var radioButton = Shape as IRadioButtonShape;
                // Toggles when the button is checked, has no group, or is alone in its group;
                // otherwise, when it is unchecked in a group of two or more, Checked is set to
                // true.
                if (radioButton.Checked || (string.IsNullOrEmpty(radioButton.GroupId) || Shape.Slide.GetShapesByGroupId(radioButton.GroupId, true).Count() <= 1)) {
                    radioButton.Checked = !radioButton.Checked;
                }else
                {
                    radioButton.Checked = true;
                }
            }
            base.OnMouseUp(e);
        }

        protected override DragEdge GetDragEdge(int x, int y)
        {
            var dragEdge = base.GetDragEdge(x, y);

            if (dragEdge == DragEdge.Move)
            {
                // check if the drag edge is the text
                var r = ImagingHelper.NormalizeRectangle(Location);
                var button = Shape as IRadioButtonShape;
                if (button != null && button.RightToLeft)
                {
                    // In right-to-left layout the strip right of the text's right inset counts as
                    // Text; otherwise it is the strip left of the left inset.
                    if (x > r.Right - button.Margins.Right - button.TextMarginRight)
                    {
                        dragEdge = DragEdge.Text;
                    }
                }
                else if (button != null && (x < r.Left + button.Margins.Left + button.TextMarginLeft))
                {
                    dragEdge = DragEdge.Text;
                }
            }
            return dragEdge;
        }

        protected override Cursor GetDragCursor(DragEdge dragEdge, MouseEventArgs e)
        {
            if (dragEdge == DragEdge.Text)
            {
                if (CheckContains(e.X, e.Y))
                {
                    return Cursors.Hand;
                }
            }
            return base.GetDragCursor(dragEdge, e);
        }

        protected bool CheckContains(float x, float y)
        {
            // State shapes never count a point as inside the radio mark.
            if (Shape.IsStateShape) return false;
            var r = ImagingHelper.NormalizeRectangle(Location);

            if (Rotated)
            {
                // Rotates the point back about the rectangle's centre so it can be tested against
                // the unrotated rectangle.
                var pt = ImagingHelper.RotatePoint(new PointF(x, y),
                    new PointF(r.Left + r.Width/2f,r.Top + r.Height/2f), -Rotation);
                x = pt.X;
                y = pt.Y;
            }

            var button = Shape as IRadioButtonShape;

            if (button != null)
            {
                int margin = button.RadioLeftMargin;
                int size = RadioButtonShapeRenderer.GetRadioSize(button.Style, (int)Math.Min(Width, Height));
                if (button.RightToLeft)
                {
                    // In right-to-left layout RadioLeftMargin marks the right edge of the mark
                    // rather than its left edge.
                    margin -= size;
                }

                // The mark is centred vertically: with Height 20 and size 12 it starts 4 units
                // below r.Top.
                var radio = new RectangleF(r.Left + margin, r.Top + (Height - size) / 2f, size, size);
               
                return radio.Contains(x, y);
            }

            return false;
        }

        public RadioButtonShapeLayer(Layers layers, IShape shape) : base(layers, shape){}
    }
}
