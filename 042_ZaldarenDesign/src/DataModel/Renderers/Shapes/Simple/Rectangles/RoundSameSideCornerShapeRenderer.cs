/*
 * Draws a rectangle whose two top corners share one size and whose two bottom corners share
 * another, rounding each pair with quarter arcs or leaving it square when that size is zero. The
 * base class passes the top size in pixels as rw and the bottom size as lw to AddPolygon, which
 * appends one closed figure. GetLeftCornerCore places the drag handle for the bottom pair.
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
    public sealed class RoundSameSideCornerShapeRenderer : DoubleCornerRectangleShapeRenderer<global::Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Rectangles.RoundSameSideCornerShapeRendererModel>, IRoundSameSideCornerShapeRenderer
    {
        internal RoundSameSideCornerShapeRenderer(IShape shape,global::Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Rectangles.RoundSameSideCornerShapeRendererModel model) : base(shape, model)
        {
        }

        #region Serialization

        private RoundSameSideCornerShapeRenderer(SerializationInfo info,StreamingContext context)
			: base(info,context)
		{
        }

        #endregion

        /// <summary>
        /// Puts the bottom-corner handle on the bottom edge, moved right from Left by the bottom
        /// size in pixels; e.g. Left 10 and a 15-pixel size give x 25 on Bottom.
        /// </summary>
        protected override PointF GetLeftCornerCore(RectangleF bounds)
        {
            RectangleF b = bounds;
            float leftCornerInPixels = GetLeftCornerInPixels(b);
            return new PointF(b.Left + leftCornerInPixels, b.Bottom);
        }

        protected override void AddPolygon(GraphicsPath path, RectangleF r, float lw, float rw)
        {
            // Mimic PowerPoint/Execl chart behavior. If one side is not rounded, do not round the corner
            if (rw > 0)
            {
                // Each arc sits in a box twice the corner size. For r = (0,0,100,50) and rw 10,
                // the top-left arc sweeps 180 to 270 degrees in the 20 by 20 box at (0,0) and the
                // top-right one sits in the box at (80,0); GDI+ joins consecutive arcs with a
                // line.
                path.AddArc(r.Left, r.Top, rw * 2, rw * 2, 180, 90);
                path.AddArc(r.Right - rw * 2, r.Top, rw * 2, rw * 2, 270, 90);
            }
            else
            {
                // The square top ends at Bottom - lw on both sides, so the figure meets the bottom
                // arcs.
                path.AddLines(new PointF[]
                                  {
                                      new PointF(r.Left, r.Bottom - lw),
                                      new PointF(r.Left, r.Top),
                                      new PointF(r.Right, r.Top),
                                      new PointF(r.Right, r.Bottom - lw)
                                  });
            }
            if (lw > 0)
            {
                // Sweeping 360 to 450 degrees draws the bottom-right quarter, then 90 to 180 the
                // bottom-left, continuing the outline clockwise.
                path.AddArc(r.Right - lw * 2, r.Bottom - lw * 2, lw * 2, lw * 2, 360, 90);
                path.AddArc(r.Left, r.Bottom - lw * 2, lw * 2, lw * 2, 90, 90);
            }
            else
            {
                // Stops at Top + rw on the left, so closing the figure lands on the start of the
                // top-left arc.
                path.AddLines(new PointF[]
                                  {
                                      new PointF(r.Right, r.Top + rw),
                                      new PointF(r.Right, r.Bottom),
                                      new PointF(r.Left, r.Bottom),
                                      new PointF(r.Left, r.Top + rw)
                                  });
            }
            path.CloseAllFigures();
        }
    }
}
