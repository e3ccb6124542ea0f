/*
 * Draws an upward arrow as a seven-point polygon on the right-arrow base class, measuring the head
 * along the height and the tail across the width. The head handle sits on the left edge where the
 * head ends, and the tail handle sits on the bottom edge at the tail's left side. SetHandlePos
 * turns dragged handle points back into HeadWidth and TailHeight. GetMargins returns left and
 * right margins equal to the space beside the tail.
 */
using Zaldaren.Diagnostics;
using Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Arrows;
using Zaldaren.DataModel.SimpleTypes;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Zaldaren.Drawing.Imaging;
using Val = Zaldaren.DataModel.Shapes.Arrows.RightArrowBaseShapeRendererModel.RightArrowValues;

namespace Zaldaren.Design.DataModel.Renderers.Shapes.Simple.Arrows
{
    [Serializable]
    public sealed class UpArrowShapeRenderer : RightArrowBaseShapeRenderer<UpArrowShapeRendererModel>
    {
        /// <summary>
        /// Gives the head limit as a multiple of the relative dimension. A box 100 wide and 300
        /// tall gives 3, and any box at least as wide as it is tall gives 1.
        /// </summary>
        protected override float GetMaximumRelativeHeadWidth(RectangleF bounds)
        {
            RectangleF r = bounds.NormalizeRectangle();
            if (r.Height > r.Width)
                return r.Height / r.Width;
            return 1;
        }

        protected override float GetHeadWidthInPixels(RectangleF bounds)
        {
            return GetRelativeDimension(bounds) * GetHeadWidth(bounds);
        }

        protected override PointF GetHeadWidthCore(RectangleF bounds)
        {
            RectangleF r = bounds;
            float hw = GetHeadWidthInPixels(bounds);
            return new PointF(r.Left, r.Top + hw);
        }

        /// <summary>
        /// A negative height means the box is flipped vertically, so the sign of the dimension
        /// follows it.
        /// </summary>
        protected override float GetFlippedRelativeDimension(float relativeDimension, RectangleF bounds)
        {
            float rd = relativeDimension;
            if (bounds.Height < 0) rd *= -1;
            return rd;
        }

        protected override PointF GetTailHeightCore(RectangleF bounds)
        {
            RectangleF r = bounds;
            return new PointF(r.Left + r.Width / 2 - r.Width * GetTailHeight(r) / 2, r.Bottom);
        }

        /// <summary>
        /// Inverts the handle positions. Example: with width 100 and the tail handle at x = 25,
        /// TailHeight is 1 - 25/50 = 0.5, and GetTailHeightCore maps that back to 50 - 25 = 25.
        /// </summary>
        protected override void SetHandlePos(RectangleF r, PointF p)
        {
            if (GetState(Val.adjustment1))
                HeadWidth = (p.Y - r.Top) / GetRelativeDimension(Bounds);
            if (GetState(Val.adjustment2))
                TailHeight = 1 - (p.X - r.Left) / (r.Width / 2);
        }

        protected override void AddPolygon(GraphicsPath path, RectangleF r, float hw, float th)
        {
            float th2 = GetTailHeight(r);
            // The hw and th passed in are replaced by values recomputed from r.
            hw = GetHeadWidthInPixels(r);
            th = r.Width * th2;
            float tm = (r.Width - th) / 2;
            path.AddPolygon(new[]{
                new PointF(r.Left + r.Width / 2, r.Top),
                new PointF(r.Left, r.Top + hw),
                new PointF(r.Left + tm, r.Top + hw),
                new PointF(r.Left + tm, r.Bottom),
                new PointF(r.Right - tm, r.Bottom),
                new PointF(r.Right - tm, r.Top + hw),
                new PointF(r.Right, r.Top + hw)});
        }

        public override IMargins GetMargins(RectangleF bounds, IMargins margins)
        {
            var tailHeight = GetTailHeight(bounds);
            float th = bounds.Width * tailHeight;
            // Matches tm in AddPolygon, rounded up and made positive for flipped boxes. Width 101
            // at tail fraction 0.5 gives 25.25, so the margin is 26.
            int m = (int)Math.Ceiling(Math.Abs((bounds.Width - th) / 2));
            margins.SetAll(0);
            margins.Left = m;
            margins.Right = m;
            return margins;
        }
        internal UpArrowShapeRenderer(IShape shape, UpArrowShapeRendererModel model) : base(shape, model)
        {
        }

        private UpArrowShapeRenderer(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }
    }
}
