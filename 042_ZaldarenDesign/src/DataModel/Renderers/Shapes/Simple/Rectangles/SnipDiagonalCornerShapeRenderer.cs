/*
 * Draws a rectangle whose corners are snipped in diagonal pairs: lw cuts the top-left and
 * bottom-right corners and rw cuts the top-right and bottom-left. The shape is one eight-point
 * polygon built from the pixel sizes the base class supplies.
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
    public sealed class SnipDiagonalCornerShapeRenderer : DoubleCornerRectangleShapeRenderer<global::Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Rectangles.SnipDiagonalCornerShapeRendererModel>, ISnipDiagonalCornerShapeRenderer
    {
        internal SnipDiagonalCornerShapeRenderer(IShape shape,global::Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Rectangles.SnipDiagonalCornerShapeRendererModel model) : base(shape, model)
        {
        }

        #region Serialization

        private SnipDiagonalCornerShapeRenderer(SerializationInfo info,StreamingContext context)
            : base(info,context)
		{
        }

        #endregion

        protected override void AddPolygon(GraphicsPath path, RectangleF r, float lw, float rw)
        {
            // Grows the local copy of the bounds by one pixel each way before the points are
            // built.
            r.Width++;
            r.Height++;
            // A zero size makes two neighboring points coincide and leaves that corner square; for
            // example, lw 0 puts (Left, Top) in the list twice.
            path.AddPolygon(new PointF[] {
					new PointF(r.Right-rw,r.Top),
					new PointF(r.Left+lw,r.Top),
					new PointF(r.Left,r.Top+lw),
					new PointF(r.Left,r.Bottom-rw),
					new PointF(r.Left+rw,r.Bottom),
					new PointF(r.Right-lw,r.Bottom),					
					new PointF(r.Right,r.Bottom-lw),
					new PointF(r.Right,r.Top+rw)
				});
        }
    }
}
