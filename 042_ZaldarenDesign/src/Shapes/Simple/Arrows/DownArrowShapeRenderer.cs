/*
 * Draws the down arrow by laying the right-arrow parameters, head width and tail height, out
 * vertically: the head fills the bottom and the shaft runs up to the top edge. GetHeadWidthCore
 * and GetTailHeightCore place the handles. SetHandlePos inverts those formulas when a handle is
 * dragged, so the three must change together. GetMargins reports the horizontal space on each side
 * of the shaft.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml.Linq;
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design.Shapes.Simple.Arrows
{
    [Serializable]
    public class DownArrowShapeRenderer : RightArrowBaseShapeRenderer
    {
        public const string LocalName = "downArrow";
        protected override XName XName
        {
            get
            {
                return LocalName;
            }
        }

        protected override float GetMaximumRelativeHeadWidth(RectangleF bounds)
        {
            RectangleF r = ImagingHelper.NormalizeRectangle(bounds);
            // For the default 52 by 104 bounds this returns 104 / 52 = 2; bounds at least as wide
            // as tall give 1.
            if (r.Height > r.Width)
                return r.Height / r.Width;
            return 1f;
        }

        protected override float GetHeadWidthInPixels(RectangleF bounds)
        {
            return GetRelativeDimension(bounds) * GetHeadWidth(bounds);
        }

        protected override PointF GetHeadWidthCore(RectangleF bounds)
        {
            RectangleF r = bounds;
            // The head-width handle sits on the left edge at the height where the head starts;
            // with Bottom 104 and a 30-pixel head it lands at y 74.
            return new PointF(r.Left, r.Bottom - GetHeadWidthInPixels(bounds));
        }

        protected override float GetFlippedRelativeDimension(float relativeDimension, RectangleF bounds)
        {
            float num = relativeDimension;
            // A negative height marks a vertically flipped rectangle, so 0.5 becomes -0.5.
            if (bounds.Height < 0.0)
                num *= -1f;
            return num;
        }

        protected override PointF GetTailHeightCore(RectangleF bounds)
        {
            RectangleF r = bounds;
            // The handle sits on the top edge at the shaft's left side: width 52 and tail 0.5 give
            // x = Left + 26 - 13 = Left + 13.
            return new PointF(r.Left + r.Width / 2f - r.Width * GetTailHeight(r) / 2f, r.Top);
        }

        protected override void SetHandlePos(RectangleF r, PointF p)
        {
            if (GetState(1))
                HeadWidth = (r.Bottom - p.Y) / GetRelativeDimension(r);
            if (!GetState(2))
                return;
            // This is the inverse of GetTailHeightCore: a handle 13 pixels right of Left in a
            // 52-wide rectangle gives 1 - 13 / 26 = 0.5.
            TailHeight = 1f - (p.X - r.Left) / (r.Width / 2f);
        }

        protected override void AddPolygon(
          GraphicsPath path,
          RectangleF r,
          float hw,
          float th)
        {
            float f = GetTailHeight(r);
            // Head width and shaft thickness are taken from the current settings here; for r = (0,
            // 0, 52, 104) and tail 0.5 this gives th = 26, shaftInset = 13 and centerX = 26.
            hw = GetHeadWidthInPixels(r);
            th = r.Width * f;
            float shaftInset = (float)(r.Width - th) / 2f;
            float centerX = r.Left + r.Width / 2f;
            // The seven points run from the tip at bottom centre to the left barb, then the
            // shaft's left inner corner, then up to the top, then mirror down the right side.
            PointF[] points = new PointF[7]
            {
                new PointF(centerX, r.Bottom),
                new PointF(r.Left, r.Bottom - hw),
                new PointF(r.Left + shaftInset, r.Bottom - hw),
                new PointF(r.Left + shaftInset, r.Top),
                new PointF(r.Right - shaftInset, r.Top),
                new PointF(r.Right - shaftInset, r.Bottom - hw),
                new PointF(r.Right, r.Bottom - hw)
            };
            path.AddPolygon(points);
        }

        public override IMargins GetMargins(RectangleF bounds, IMargins margins)
        {
            float tailHeight = GetTailHeight(bounds);
            // The margin is the gap between the shaft and an outer edge, rounded up; width 52 and
            // tail 0.5 give ceil(13) = 13, and Abs keeps it positive when the width is negative.
            int num = (int)Math.Ceiling(Math.Abs((bounds.Width - bounds.Width * tailHeight) / 2f));
            margins.SetAll(0);
            margins.Left = num;
            margins.Right = num;
            return margins;
        }

        #region Constructors

        public DownArrowShapeRenderer(IShape shape) : base(shape)
        {
        }

        public DownArrowShapeRenderer(DownArrowShapeRenderer other, CopyOptions copyOptions) : base(other, copyOptions)
        {
        }

        public DownArrowShapeRenderer(XElement xelement, Zaldaren.Runtime.Serialization.IXContext context)
            : base(xelement, context)
        {


        }

        #endregion

        #region Copy

        #endregion

        #region Persistence

        #endregion

        #region Obsolete

        protected DownArrowShapeRenderer(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

        #endregion

    }
   
}
