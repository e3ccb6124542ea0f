/*
 * Draws a rectangle with its top-left corner rounded by lw, its top-right corner snipped
 * diagonally by rw and square bottom corners. The base class supplies both sizes in pixels.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Rectangles;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.Rectangles;

namespace Zaldaren.Design.DataModel.Renderers.Shapes.Simple.Rectangles
{
    [Serializable]
    public sealed class SnipAndRoundSingleCornerShapeRenderer : DoubleCornerRectangleShapeRenderer<global::Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Rectangles.SnipAndRoundSingleCornerShapeRendererModel>, ISnipAndRoundSingleCornerShapeRenderer
    {
        internal SnipAndRoundSingleCornerShapeRenderer(IShape shape,global::Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Rectangles.SnipAndRoundSingleCornerShapeRendererModel model) : base(shape, model)
        {
        }

        #region Serialization

        private SnipAndRoundSingleCornerShapeRenderer(SerializationInfo info,StreamingContext context)
            : base(info,context)
		{
        }

        #endregion

        protected override void AddPolygon(GraphicsPath path, RectangleF r, float lw, float rw)
        {
            // Grows the local copy of the bounds by one pixel each way; RectangleF is a struct, so
            // the caller's rectangle is unchanged.
            r.Width++;
            r.Height++;
            if (lw > 0)
            {
                path.AddArc(r.Left, r.Top, lw * 2, lw * 2, 180, 90);
            }
            else
            {
                // Without rounding, the left side is a straight line up to the top-left corner.
                path.AddLine(new PointF(r.Left, r.Bottom), new PointF(r.Left, r.Top));
            }
            // For r grown to 101 by 51 at the origin and rw 10, the points run (91,0), (101,10),
            // (101,51), (0,51). Closing the figure draws the left side back to the start.
            path.AddLines(new PointF[] { 
                new PointF(r.Right - rw, r.Top), 
                new PointF(r.Right, r.Top + rw),
                new PointF(r.Right , r.Bottom),				
                new PointF(r.Left,r.Bottom) 
            });
            path.CloseAllFigures();
        }
    }
}
