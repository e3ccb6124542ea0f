/*
 * Draws the left arrow, with the head on the left edge and the shaft running to the right edge.
 * Head width is measured from Left, and tail height is a fraction of the rectangle's height.
 * SetHandlePos reverses the handle formulas in GetHeadWidthCore and GetTailHeightCore, so all
 * three must change together.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml.Linq;

namespace Zaldaren.Design.Shapes.Simple.Arrows
{
    [Serializable]
    public class LeftArrowShapeRenderer : RightArrowBaseShapeRenderer
    {
        public const string LocalName = "leftArrow";
        protected override XName XName
        {
            get
            {
                return LocalName;
            }
        }

        protected override PointF GetHeadWidthCore(RectangleF bounds)
        {
            RectangleF r = bounds;
            // The head-width handle sits on the top edge where the head ends, at Left plus the
            // head width in pixels.
            return new PointF(r.Left + GetHeadWidthInPixels(bounds), r.Top);
        }

        protected override PointF GetTailHeightCore(RectangleF bounds)
        {
            RectangleF r = bounds;
            // The tail handle sits on the right edge at the top of the shaft: height 52 and tail
            // 0.5 give y = Top + 26 - 13 = Top + 13.
            return new PointF(r.Right, r.Top + r.Height / 2f - r.Height * GetTailHeight(r) / 2f);
        }

        protected override void SetHandlePos(RectangleF r, PointF p)
        {
            if (GetState(1))
                HeadWidth = (p.X - r.Left) / GetRelativeDimension(r);
            if (!GetState(2))
                return;
            // This is the inverse of GetTailHeightCore: p.Y 13 below Top in a 52-high rectangle
            // gives 1 - 13 / 26 = 0.5.
            TailHeight = 1f - (p.Y - r.Top) / (r.Height / 2f);
        }

        protected override void AddPolygon(
          GraphicsPath path,
          RectangleF r,
          float hw,
          float th)
        {
            // This is the gap between the shaft and the top or bottom edge, with th in pixels:
            // height 52 and th 26 give 13.
            float num = (float)(r.Height - th) / 2f;
            // The points run from the shaft's top right corner, through the top barb, to the tip
            // at mid-height on Left, and back along the bottom.
            PointF[] points = new PointF[7]
            {
                new PointF(r.Right, r.Top + num),
                new PointF(r.Left + hw, r.Top + num),
                new PointF(r.Left + hw, r.Top),
                new PointF(r.Left, r.Top + r.Height / 2f),
                new PointF(r.Left + hw, r.Bottom),
                new PointF(r.Left + hw, r.Bottom - num),
                new PointF(r.Right, r.Bottom - num)
            };
            path.AddPolygon(points);
        }

        #region Constructors

        public LeftArrowShapeRenderer(IShape shape) : base(shape)
        {
        }

        public LeftArrowShapeRenderer(LeftArrowShapeRenderer other, CopyOptions copyOptions) : base(other, copyOptions)
        {
        }

        public LeftArrowShapeRenderer(XElement xelement, Zaldaren.Runtime.Serialization.IXContext context)
            : base(xelement, context)
        {


        }

        #endregion

        #region Copy

        #endregion

        #region Persistence

        #endregion

        #region Obsolete

        protected LeftArrowShapeRenderer(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

        #endregion

    }
   
}
