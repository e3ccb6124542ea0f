/*
 * Draws a parallelogram whose top edge is shifted right and bottom edge shifted left by the same
 * pixel offset, stored as a fraction of the base class's relative dimension. The single handle
 * sits on the top edge at that offset, and dragging it converts the pointer's x back into the
 * fraction. Geometry is built on the normalized rectangle and warped back when the bounds are
 * flipped.
 */
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.Design.Shapes;
using Zaldaren.Utility;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Basic;

namespace Zaldaren.Design.DataModel.Renderers.Shapes.Simple.Basic
{
    [Serializable]
    public sealed class ParallelogramShapeRenderer : OffsetDrawingShapeRenderer<ParallelogramShapeRendererModel>
    {
        internal ParallelogramShapeRenderer(IShape shape, ParallelogramShapeRendererModel model) : base(shape, model)
        {
        }
        #region Serialzation

        private ParallelogramShapeRenderer(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        #endregion
        protected override float GetMaximumRelativeOffset(RectangleF bounds)
        {
            RectangleF nr = ImagingHelper.NormalizeRectangle(bounds);
            // Wide shapes allow a larger fraction: width 200 and height 50 allow up to 4, while
            // tall or square shapes are capped at 1.
            if (nr.Width > nr.Height)
                return nr.Width / nr.Height;
            return 1;
        }

        protected override float GetFlippedRelativeDimension(float relativeDimension, RectangleF bounds)
        {
            float result = relativeDimension;
            // A negative width reverses the sign, so a mirrored shape gets a dimension pointing
            // the same way as its bounds.
            if (bounds.Width < 0)
                result *= -1;
            return result;
        }

        protected override PointF GetOffsetCore(RectangleF bounds)
        {
            RectangleF r = bounds;
            return new PointF(r.Left + GetOffsetInPixels(r), r.Top);
        }

        protected override float GetOffsetFromHandlePos(RectangleF r, PointF p)
        {
            // This inverts GetOffsetCore: the pointer's distance from the left edge is divided by
            // the relative dimension.
            return (p.X - r.Left) / GetRelativeDimension(r);
        }

        public override void AddToPath(GraphicsPath path, RectangleF bounds)
        {
            RectangleF nr = ImagingHelper.NormalizeRectangle(bounds);
            float offset = GetOffsetInPixels(nr);
            // For nr=(0,0,100,40) with an offset of 20, the corners are (20,0), (0,40), (80,40)
            // and (100,0).
            path.AddPolygon(new[] { new PointF(nr.Left + offset, nr.Top), new PointF(nr.Left, nr.Bottom), new PointF(nr.Right - offset, nr.Bottom), new PointF(nr.Right, nr.Top) });
            if (!bounds.Equals(nr))
            {
                // The warp maps the normalized corners onto the raw bounds, so negative sizes
                // mirror the slant.
                path.WarpPath(new[] { new PointF(bounds.Left, bounds.Top), new PointF(bounds.Right, bounds.Top), new PointF(bounds.Left, bounds.Bottom) }, nr);
            }
        }

        public override void OnPaintAppearance(PaintLayerEventArgs e)
        {
            GraphicsPath path = new GraphicsPath();
            AddToPath(path, e.Bounds);
            RectangleF nr = ImagingHelper.NormalizeRectangle(e.Bounds);
            FillAndOutlinePath(e, path, nr);
            TransformPath(path, e.Bounds);
            SetPath(path);
        }
    }
}
