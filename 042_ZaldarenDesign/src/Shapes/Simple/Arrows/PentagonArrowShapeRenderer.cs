/*
 * Draws a five-sided arrow with a rectangular body and a point on the right, and exposes only the
 * head-width handle. HandleContains and GetHandlePoints both work with that single handle.
 * AddPolygon turns the head width into the x where the point begins.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml.Linq;
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design.Shapes.Simple.Arrows
{
    [Serializable]
    public sealed class PentagonArrowShapeRenderer : RightArrowBaseShapeRenderer, IPentagonArrowShapeRenderer
    {
        /// <summary>
        /// The renderer's element name is pentagon, while the shape's is pentagonArrow.
        /// </summary>
        public const string LocalName = "pentagon";
        protected override XName XName => LocalName;

        protected override float DefaultHeadWidth => 0.25F;

        protected override bool HandleContains(int x, int y)
        {
            bool flag = this.HeadWidthRectangle.Contains(x, y);
            // On a hit during a vertex drag this sets state 1, which the sibling renderers'
            // SetHandlePos reads as the head-width handle; a hit still returns true when no drag
            // is in progress.
            if (flag)
            {
                if (IsDraggingVertex)
                    this.SetState(1, flag);
                return true;
            }
            return false;
        }

        public override PointF[] GetHandlePoints(RectangleF r)
        {
            // Returns a single handle point, so only the head-width handle is drawn and
            // hit-tested.
            return [this.GetHeadWidthCore(r)];
        }

        protected override void AddPolygon(
          GraphicsPath path,
          RectangleF r,
          float hw,
          float th)
        {
            // This converts the head width in pixels into the x offset where the point begins:
            // width 104 and hw 26 give 78, so the outline is (104,26), (78,0), (0,0), (0,52),
            // (78,52).
            hw = r.Width - hw;
            PointF[] points = new PointF[5]
            {
                new PointF(r.Right, r.Top + r.Height / 2f),
                new PointF(r.Left + hw, r.Top),
                new PointF(r.Left, r.Top),
                new PointF(r.Left, r.Bottom),
                new PointF(r.Left + hw, r.Bottom)
            };
            path.AddPolygon(points);
        }

        #region Constructors

        public PentagonArrowShapeRenderer(IShape shape) : base(shape)
        {
        }

        public PentagonArrowShapeRenderer(PentagonArrowShapeRenderer other, CopyOptions copyOptions) : base(other, copyOptions)
        {
        }

        public PentagonArrowShapeRenderer(XElement xelement, Zaldaren.Runtime.Serialization.IXContext context) : base(xelement, context)
        {
        }

        #endregion

        #region Copy

        #endregion

        #region Persistence

        #endregion

        #region Obsolete

        private PentagonArrowShapeRenderer(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

        #endregion

    }
   
}
