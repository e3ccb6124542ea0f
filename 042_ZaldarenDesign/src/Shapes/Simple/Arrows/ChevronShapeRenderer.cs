/*
 * Renders the chevron. It reuses the arrow renderer's head-width ratio, handle placement and
 * serialization, but draws a notched band with no shaft, so it has only one handle. The default
 * head width is 0.5 of the shorter side. The tail ratio is still kept by the base class, but
 * AddPolygon here never reads its th argument.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;

namespace Zaldaren.Design.Shapes.Simple.Arrows
{
    [Serializable()]
    public sealed class ChevronShapeRenderer : RightArrowBaseShapeRenderer, IChevronShapeRenderer
    {
        #region Constructors

        public ChevronShapeRenderer(IShape shape)
            : base(shape)
        {
        }

        public ChevronShapeRenderer(ChevronShapeRenderer other, CopyOptions copyOptions) : base(other, copyOptions)
        {
        }

        public ChevronShapeRenderer(System.Xml.Linq.XElement xelement, Zaldaren.Runtime.Serialization.IXContext context) : base(xelement, context)
        {
        }

        #endregion

        #region IArrowBaseShapeRenderer Members
        protected override System.Xml.Linq.XName XName
        {
            get { return LocalName; }
        }
        public const string LocalName = "chevron";

        #endregion

        #region ArrowBaseShapeRenderer Members
        protected override float DefaultHeadWidth
        {
            get
            {
                return 0.5f;
            }
        }
        /// <summary>
        /// Hit-tests only the head-width handle and, during a vertex drag, sets only the head-width
        /// flag.
        /// </summary>
        protected override bool HandleContains(int x, int y)
        {
            if (!HeadWidthRectangle.Contains(x, y))
                return false;
            if (IsDraggingVertex)
                SetState(STATE_DRAGGINGHEADWIDTH, true);
            return true;
        }

        /// <summary>
        /// Returns one point, matching the single handle that HandleContains tests.
        /// </summary>
        public override PointF[] GetHandlePoints(RectangleF r)
        {
            return new PointF[] { GetHeadWidthCore(r)};
        }

        /// <summary>
        /// Converts hw from the head width in pixels to the distance between the left edge and the
        /// head's start; width 200 with a 50-pixel head gives 150. The points trace the tip (Right,
        /// middle), top outer (Left+150, Top), the top-left corner, the notch (Left+50, middle),
        /// the bottom-left corner and bottom outer (Left+150, Bottom). The notch is therefore as
        /// deep as the head.
        /// </summary>
        protected override void AddPolygon(GraphicsPath path, RectangleF r, float hw, float th)
        {
            hw = r.Width - hw;
            var pts = new PointF[]
            {
                new PointF(r.Right, r.Top + r.Height / 2),
                new PointF(r.Left + hw, r.Top),
                new PointF(r.Left, r.Top),
                new PointF(r.Right - hw, r.Top + r.Height / 2),
                new PointF(r.Left, r.Bottom),
                new PointF(r.Left + hw, r.Bottom),
            };
            path.AddPolygon(pts);
        }
        #endregion

        #region Serialization Support
        // implement deserialization constructor
        private ChevronShapeRenderer(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        #endregion
    }
}
