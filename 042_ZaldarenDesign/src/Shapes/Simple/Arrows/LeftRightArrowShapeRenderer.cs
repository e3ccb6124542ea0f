/*
 * Draws an arrow with a head at each horizontal end, reusing the right-arrow parameters: hw is cut
 * from both ends and th is the shaft thickness. The head-width limit is halved because both heads
 * take hw from the same width. The head-width handle and SetHandlePos measure from the left head.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml.Linq;

namespace Zaldaren.Design.Shapes.Simple.Arrows
{
    [Serializable]
    public sealed class LeftRightArrowShapeRenderer : RightArrowBaseShapeRenderer
    {
        public const string LocalName = "leftRightArrow";
        protected override XName XName
        {
            get
            {
                return LocalName;
            }
        }

        protected override float GetMaximumRelativeHeadWidth(RectangleF bounds)
        {
            // Both heads take hw from one width, so a base limit of 1 becomes 0.5.
            return base.GetMaximumRelativeHeadWidth(bounds) / 2f;
        }

        protected override float GetHeadWidthInPixels(RectangleF bounds)
        {
            return GetRelativeDimension(bounds) * GetHeadWidth(bounds);
        }

        protected override PointF GetHeadWidthCore(RectangleF bounds)
        {
            RectangleF r = bounds;
            return new PointF(r.Left + GetHeadWidthInPixels(bounds), r.Top);
        }

        protected override PointF GetTailHeightCore(RectangleF bounds)
        {
            RectangleF r = bounds;
            // The tail handle sits at the base of the right head, on the shaft's top edge: height
            // 52 and tail 0.5 give y = Top + 13.
            return new PointF(r.Right - GetHeadWidthInPixels(bounds), 
                r.Top + r.Height / 2f - r.Height * GetTailHeight(r) / 2f);
        }

        protected override void SetHandlePos(RectangleF r, PointF p)
        {
            if (GetState(1))
                HeadWidth = (p.X - r.Left) / GetRelativeDimension(r);
            if (!GetState(2))
                return;
            TailHeight = 1f - (p.Y - r.Top) / (r.Height / 2f);
        }

        protected override void AddPolygon(
          GraphicsPath path,
          RectangleF r,
          float hw,
          float th)
        {
            // This is the gap between the shaft and the top or bottom edge: height 52 and th 26
            // give 13.
            float num = (float)(r.Height - th) / 2f;
            // The ten points run from the right tip across the top to the left tip and back along
            // the bottom; for r = (0, 0, 129, 52) and hw 26, the heads span x 0 to 26 and 103 to
            // 129.
            PointF[] points = new PointF[10]
            {
                new PointF(r.Right, r.Top + r.Height / 2f),
                new PointF(r.Right - hw, r.Top),
                new PointF(r.Right - hw, r.Top + num),
                new PointF(r.Left + hw, r.Top + num),
                new PointF(r.Left + hw, r.Top),
                new PointF(r.Left, r.Top + r.Height / 2f),
                new PointF(r.Left + hw, r.Bottom),
                new PointF(r.Left + hw, r.Bottom - num),
                new PointF(r.Right - hw, r.Bottom - num),
                new PointF(r.Right - hw, r.Bottom)
            };
            path.AddPolygon(points);
        }

        #region Constructors

        public LeftRightArrowShapeRenderer(IShape shape) : base(shape)
        {
        }

        public LeftRightArrowShapeRenderer(LeftRightArrowShapeRenderer other, CopyOptions copyOptions) : base(other, copyOptions)
        {
        }

        public LeftRightArrowShapeRenderer(XElement xelement, Zaldaren.Runtime.Serialization.IXContext context)
            : base(xelement, context)
        {


        }

        #endregion

        #region Copy

        #endregion

        #region Persistence

        #endregion

        #region Obsolete

        private LeftRightArrowShapeRenderer(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

        #endregion

    }
   
}
