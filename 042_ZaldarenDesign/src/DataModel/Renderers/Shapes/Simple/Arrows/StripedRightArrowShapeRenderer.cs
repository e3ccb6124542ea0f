/*
 * Draws a right arrow whose tail is broken into two thin stripes ahead of the body, all on one
 * GraphicsPath. The head width limit is a fixed fraction of the base class's limit. The stripe
 * sizes scale with the width up to fixed caps.
 */
using Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Arrows;
using Zaldaren.DataModel.SimpleTypes;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

namespace Zaldaren.Design.DataModel.Renderers.Shapes.Simple.Arrows
{
    [Serializable]
    public sealed class StripedRightArrowShapeRenderer : RightArrowBaseShapeRenderer<StripedRightArrowShapeRendererModel>
    {
        protected override float GetMaximumRelativeHeadWidth(RectangleF bounds)
        {
            float maximumRelativeHeadWidth = base.GetMaximumRelativeHeadWidth(bounds);
            float legacyStripedArrowPercentageOffset = 0.84f;
            return legacyStripedArrowPercentageOffset * maximumRelativeHeadWidth;
        }

        protected override void AddPolygon(GraphicsPath path, RectangleF r, float hw, float th)
        {
            // The tail thickness is kept at 1 or more so the body and stripes always have some
            // height; margin centers them vertically.
            th = Math.Max(th, 1);
            float margin = (r.Height - th) / 2;
            
            // Example with a 200 by 100 box: the body starts 20 in, the first stripe spans 0 to 4
            // and the second 8 to 16, with gaps between them. From a width of 450 all caps apply:
            // the body starts at 39, and the stripes span 0 to 9 and 16 to 32.
            float stripeWidth =  Math.Min(r.Width * 0.1f, 39);
            
            float stripeRoom = Math.Min(r.Width * 0.02f, 9);
            float stripeWidth1 =  Math.Min(r.Width * 0.04f, 16);
            float stripeWidth2 =  Math.Min(r.Width * 0.04f, 16);
            path.AddPolygon(new[]{
                new PointF(r.Right, r.Top + r.Height / 2),
                new PointF(r.Right - hw, r.Top),
                new PointF(r.Right - hw, r.Top + margin),
                new PointF(r.Left + stripeWidth, r.Top + margin),
                new PointF(r.Left + stripeWidth, r.Bottom - margin),
                new PointF(r.Right - hw, r.Bottom - margin),
                new PointF(r.Right - hw, r.Bottom)});
            path.AddRectangle(new RectangleF(r.Left + stripeWidth1, r.Top + margin, stripeWidth2, th));
            path.AddRectangle(new RectangleF(r.Left, r.Top + margin, stripeRoom, th));
        }

        internal StripedRightArrowShapeRenderer(IShape shape, StripedRightArrowShapeRendererModel model) : base(shape, model)
        {
        }

        private StripedRightArrowShapeRenderer(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }
    }
}
