/*
 * Draws a trapezoid whose top edge is inset on both sides by an adjustable offset, with a handle
 * on the top edge at the left inset. The offset is measured horizontally from the left edge and
 * capped relative to half the width. AddToPath builds the points on normalized bounds and warps
 * them back, and OnPaintAppearance fills, outlines, transforms and stores the path.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Basic;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Utility;

namespace Zaldaren.Design.DataModel.Renderers.Shapes.Simple.Basic
{
    [Serializable]
    public sealed class TrapezoidShapeRenderer : OffsetDrawingShapeRenderer<TrapezoidShapeRendererModel>
    {
        internal TrapezoidShapeRenderer(IShape shape, TrapezoidShapeRendererModel model) : base(shape, model)
        {
        }

        private TrapezoidShapeRenderer(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        protected override float GetMaximumRelativeOffset(RectangleF bounds)
        {
            // Width 120 with a relative dimension of 60 caps the relative offset at 60 / 60 = 1.
            return Math.Abs(bounds.Width) / 2f / Math.Abs(GetRelativeDimension(bounds));
        }

        protected override float GetFlippedRelativeDimension(float relativeDimension, RectangleF bounds)
        {
            var value = relativeDimension;
            // A negative width negates the relative dimension, matching horizontally mirrored
            // bounds.
            if (bounds.Width < 0)
            {
                value *= -1;
            }
            return value;
        }

        protected override PointF GetOffsetCore(RectangleF bounds)
        {
            var r = bounds;
            return new PointF(r.Left + GetOffsetInPixels(r), r.Top);
        }

        protected override float GetOffsetFromHandlePos(RectangleF r, PointF p)
        {
            // x 150 on bounds starting at 100 with relative dimension 50 gives (150 - 100) / 50 =
            // 1.
            return (p.X - r.Left) / GetRelativeDimension(r);
        }

        public override void AddToPath(GraphicsPath path, RectangleF bounds)
        {
            var r = bounds.NormalizeRectangle();
            // On 100x50 with offset 20 the top edge runs from x 20 to x 80 while the bottom spans
            // the full width; Warp then maps the points back to the original, possibly negative,
            // bounds.
            var offset = GetOffsetInPixels(r);
            path.AddPolygon(new[]
            {
                new PointF(r.Left + offset, r.Top),
                new PointF(r.Left, r.Bottom),
                new PointF(r.Right, r.Bottom),
                new PointF(r.Right - offset, r.Top)
            });
            Warp(path, bounds, r);
        }

        public override void OnPaintAppearance(PaintLayerEventArgs e)
        {
            var path = new GraphicsPath();
            AddToPath(path, e.Bounds);
            var normalizedRectangle = e.Bounds.NormalizeRectangle();
            FillAndOutlinePath(e, path, normalizedRectangle);
            TransformPath(path, e.Bounds);
            SetPath(path);
        }
    }
}
