/*
 * Draws a vertical double arrow as a ten-point polygon with heads at top and bottom joined by a
 * centered tail, on the right-arrow base class. Both heads use the same pixel length. The tail
 * handle sits where the lower head begins, and dragged handle points are turned back into
 * HeadWidth and TailHeight.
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
    public sealed class UpDownArrowShapeRenderer : RightArrowBaseShapeRenderer<UpDownArrowShapeRendererModel>
    {
        /// <summary>
        /// Half the single up arrow's limit, since the two heads share the height. A box 100 wide
        /// and 300 tall gives 1.5, and wider boxes give 0.5.
        /// </summary>
        protected override float GetMaximumRelativeHeadWidth(RectangleF bounds)
        {
            RectangleF r = bounds.NormalizeRectangle();
            if (r.Height > r.Width)
                return 0.5f * (r.Height / r.Width);
            return 0.5f;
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

        protected override float GetFlippedRelativeDimension(float relativeDimension, RectangleF bounds)
        {
            float rd = relativeDimension;
            if (bounds.Height < 0) rd *= -1;
            return rd;
        }

        protected override PointF GetTailHeightCore(RectangleF bounds)
        {
            RectangleF r = bounds;
            float hw = GetHeadWidthInPixels(bounds);
            // Y is Bottom - hw, the top of the lower head, so this handle moves when the head
            // length changes.
            return new PointF(r.Left + r.Width / 2 - r.Width * GetTailHeight(r) / 2, r.Bottom - hw);
        }

        protected override void SetHandlePos(RectangleF r, PointF p)
        {
            // The head length comes from the drag's distance below the top. The tail fraction
            // comes from the drag's distance from the left edge, taken over half the width.
            if (GetState(Val.adjustment1))
                HeadWidth = (p.Y - r.Top) / GetRelativeDimension(r);
            if (GetState(Val.adjustment2))
                TailHeight = 1 - (p.X - r.Left) / (r.Width / 2);
        }

        protected override void AddPolygon(GraphicsPath path, RectangleF r, float hw, float th)
        {
            float th2 = GetTailHeight(r);
            hw = GetHeadWidthInPixels(r);
            th = r.Width * th2;
            // Space beside the tail: width 100 and tail fraction 0.4 give th 40 and tm 30, so the
            // tail runs from x 30 to 70.
            float tm = (r.Width - th) / 2;
            // The points start at the top tip, go down the left side through both heads to the
            // bottom tip, and return up the right side.
            path.AddPolygon(new[]{
                new PointF(r.Left + r.Width / 2, r.Top),
                new PointF(r.Left, r.Top + hw),
                new PointF(r.Left + tm, r.Top + hw),
                new PointF(r.Left + tm, r.Bottom - hw),
                new PointF(r.Left, r.Bottom - hw),
                new PointF(r.Left + r.Width / 2, r.Bottom),
                new PointF(r.Right, r.Bottom - hw),
                new PointF(r.Right - tm, r.Bottom - hw),
                new PointF(r.Right - tm, r.Top + hw),
                new PointF(r.Right, r.Top + hw)});
        }

        public override IMargins GetMargins(RectangleF bounds, IMargins margins)
        {
            var tailHeight = GetTailHeight(bounds);
            float th = bounds.Width * tailHeight;
            // Same rounding as the up arrow's margins; the top and bottom margins stay at 0.
            int m = (int)Math.Ceiling(Math.Abs((bounds.Width - th) / 2));
            margins.SetAll(0);
            margins.Left = m;
            margins.Right = m;
            return margins;
        }
        internal UpDownArrowShapeRenderer(IShape shape, UpDownArrowShapeRendererModel model) : base(shape, model)
        {
        }

        private UpDownArrowShapeRenderer(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }
    }
}
