/*
 * Draws a half frame: an L-shaped band along the left and top edges of the bounds, with both inner
 * ends cut along the diagonal from the bottom-left to the top-right corner. It supplies the
 * polygon to FrameBaseShapeRenderer and narrows each maximum, so the width limit falls as the
 * stored height grows and the height limit falls as the stored width grows.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using Zaldaren.Runtime.Serialization;
using Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Basic;
using Zaldaren.Utility;
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design.DataModel.Renderers.Shapes.Simple.Basic
{
    [Serializable]
    public sealed class HalfFrameShapeRenderer : FrameBaseShapeRenderer<HalfFrameShapeRendererModel>
    {
        internal HalfFrameShapeRenderer(IShape shape, HalfFrameShapeRendererModel model)
            : base(shape, model)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HalfFrameShapeRenderer"/> class.
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo" /> to populate with data. </param>
        /// <param name="context">The destination (see <see cref="StreamingContext" />) for this serialization.</param>
        private HalfFrameShapeRenderer(System.Runtime.Serialization.SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Lists the cut end of the left arm, the inner corner and the cut end of the top arm, then
        /// the outer corners. For 100x100 at the origin with 10-pixel thicknesses, this gives
        /// (10,90), (10,10), (90,10), (100,0), (0,0), (0,100).
        /// </summary>
        public override PointF[] GetPoints(RectangleF r, float frameWidth, float frameHeight)
        {
            float width = r.Width;
            float height = r.Height;
            return new PointF[]
                {
                    new PointF(r.Left + frameWidth, r.Bottom - height / width * frameWidth),
                    new PointF(r.Left + frameWidth, r.Top + frameHeight),
                    new PointF(r.Right - width / height * frameHeight, r.Top + frameHeight),
                    new PointF(r.Right, r.Top),
                    new PointF(r.Left, r.Top),
                    new PointF(r.Left, r.Bottom),
                };
        }

        protected override float GetMaximumRelativeFrameWidth(RectangleF bounds)
        {
            var bnds = ImagingHelper.NormalizeRectangle(bounds);
            // For 200x100 with FrameHeight 0.2 this gives 200/100 - 2 * 0.2 = 1.6. At 160 pixels
            // the left arm's cut end reaches y = 20, exactly where the 20-pixel top arm ends.
            return bnds.Width / GetRelativeDimension(bnds) - (bnds.Width / bnds.Height) * Model.FrameHeight;
        }

        protected override float GetMaximumRelativeFrameHeight(RectangleF bounds)
        {
            var bnds = ImagingHelper.NormalizeRectangle(bounds);
            
            // Mirror of the width limit, reduced by the stored FrameWidth.
            return bnds.Height / GetRelativeDimension(bnds) - (bnds.Height / bnds.Width) * Model.FrameWidth;
        }
    }
}
