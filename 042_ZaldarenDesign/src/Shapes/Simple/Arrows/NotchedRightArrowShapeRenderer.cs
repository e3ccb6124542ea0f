/*
 * Draws a right arrow with a V-shaped notch cut into its tail end. Handles and head width come
 * from the base renderer, and only the polygon changes.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml.Linq;

namespace Zaldaren.Design.Shapes.Simple.Arrows
{
    [Serializable]
    public sealed class NotchedRightArrowShapeRenderer : RightArrowBaseShapeRenderer
    {
        public const string LocalName = "notchedRightArrow";
        protected override XName XName => LocalName;

        protected override void AddPolygon(
          GraphicsPath path,
          RectangleF r,
          float hw,
          float th)
        {
            // This is the gap between the shaft and the top or bottom edge, with th in pixels.
            float num = (float)(r.Height - th) / 2f;
            // The fifth point is the notch apex, hw / 2 in from Left at mid-height; for r = (0, 0,
            // 104, 52), hw 26 and th 26 the outline is (104,26), (78,0), (78,13), (0,13), (13,26),
            // (0,39), (78,39), (78,52).
            PointF[] points = new PointF[8]
            {
                new PointF(r.Right, r.Top + r.Height / 2f),
                new PointF(r.Right - hw, r.Top),
                new PointF(r.Right - hw, r.Top + num),
                new PointF(r.Left, r.Top + num),
                new PointF(r.Left + hw / 2f, r.Top + r.Height / 2f),
                new PointF(r.Left, r.Bottom - num),
                new PointF(r.Right - hw, r.Bottom - num),
                new PointF(r.Right - hw, r.Bottom)
            };
            path.AddPolygon(points);
        }

        #region Constructors

        public NotchedRightArrowShapeRenderer(IShape shape) : base(shape)
        {
        }

        public NotchedRightArrowShapeRenderer(NotchedRightArrowShapeRenderer other, CopyOptions copyOptions) : base(other, copyOptions)
        {
        }

        public NotchedRightArrowShapeRenderer(XElement xelement, Zaldaren.Runtime.Serialization.IXContext context)
            : base(xelement, context)
        {


        }

        #endregion

        #region Copy

        #endregion

        #region Persistence

        #endregion

        #region Obsolete

        private NotchedRightArrowShapeRenderer(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

        #endregion

    }
   
}
