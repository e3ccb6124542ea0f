/*
 * Draws a rectangle whose top two corners are snipped by rw and whose bottom two are snipped by
 * lw, as one eight-point polygon. It also places the drag handle for the bottom pair on the bottom
 * edge.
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
    public sealed class SnipSameSideCornerShapeRenderer : DoubleCornerRectangleShapeRenderer<global::Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Rectangles.SnipSameSideCornerShapeRendererModel>, ISnipSameSideCornerShapeRenderer
    {
        internal SnipSameSideCornerShapeRenderer(IShape shape,global::Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Rectangles.SnipSameSideCornerShapeRendererModel model) : base(shape, model)
        {
        }

        #region Serialization

        private SnipSameSideCornerShapeRenderer(SerializationInfo info,StreamingContext context)
			: base(info,context)
		{
        }

        #endregion

        /// <summary>
        /// The handle for the bottom size sits on the bottom edge at Left plus that size in pixels.
        /// </summary>
        protected override PointF GetLeftCornerCore(RectangleF bounds)
        {
            RectangleF b = bounds;
            float leftCornerInPixels = GetLeftCornerInPixels(b);
            return new PointF(b.Left + leftCornerInPixels, b.Bottom);
        }

        protected override void AddPolygon(GraphicsPath path, RectangleF r, float lw, float rw)
        {
            // Grows the local copy of the bounds by one pixel each way.
            r.Width++;
            r.Height++;
            // For r of 101 by 51 at the origin, rw 10 and lw 5, the top runs from (91,0) to (10,0)
            // and the bottom from (5,51) to (96,51). A zero size leaves that pair of corners
            // square.
            path.AddPolygon(new PointF[] {
					new PointF(r.Right-rw,r.Top),
					new PointF(r.Left+rw,r.Top),
					new PointF(r.Left,r.Top+rw),
					new PointF(r.Left,r.Bottom-lw),
					new PointF(r.Left+lw,r.Bottom),
					new PointF(r.Right-lw,r.Bottom),
					new PointF(r.Right,r.Bottom-lw),
					new PointF(r.Right,r.Top+rw)
				});
        }
    }
}
