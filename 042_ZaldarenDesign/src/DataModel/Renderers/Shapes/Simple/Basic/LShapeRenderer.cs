/*
 * Describes an L-shaped outline as six corner points inside a rectangle, and turns a dragged
 * handle back into the width of the vertical arm or the height of the horizontal arm. The base
 * frame renderer supplies the pixel conversions and the handle state flags. This class supplies
 * only the geometry and that inverse mapping.
 */
using Zaldaren.Design.Shapes;
using System;
using System.Drawing;
using Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Basic;

namespace Zaldaren.Design.DataModel.Renderers.Shapes.Simple.Basic
{
    [Serializable]
    public sealed class LShapeRenderer : FrameBaseShapeRenderer<LShapeRendererModel>
    {
        internal LShapeRenderer(IShape shape, LShapeRendererModel model) : base(shape, model)
        {
        }
        #region Serialzation

        private LShapeRenderer(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        #endregion
        /// <summary>
        /// The outline starts at the inner top of the vertical arm, runs round the outer
        /// bottom-left corner and ends at the inner corner where the arms meet; r=(0,0,100,80) with
        /// frameWidth 20 and frameHeight 10 gives (20,0),(0,0),(0,80),(100,80),(100,70),(20,70).
        /// </summary>
        public override PointF[] GetPoints(RectangleF r, float frameWidth, float frameHeight)
        {
            return new PointF[]{
                                 new PointF(r.Left + frameWidth, r.Top),
                                 new PointF(r.Left, r.Top),
                                 new PointF(r.Left, r.Bottom),
                                 new PointF(r.Right, r.Bottom),
                                 new PointF(r.Right, r.Bottom - frameHeight),
                                 new PointF(r.Left + frameWidth, r.Bottom - frameHeight)};
        }
        protected override PointF GetFrameHeightCore(RectangleF bounds)
        {
            RectangleF r = bounds;
            // The frame-height handle sits on the left edge, its pixel height above the bottom.
            float y = GetFrameHeightInPixels(r);
            return new PointF(r.Left, r.Bottom - y);
        }
        protected override void SetHandlePos(RectangleF r, PointF p)
        {
            // State flags 1 and 2 pick which handle is being dragged; each stored value is the
            // pointer's distance from the left or bottom edge divided by the matching relative
            // dimension, so it is saved as a ratio rather than in pixels.
            if (this.GetState(1))
                this.FrameWidth = (p.X - r.Left) / this.GetRelativeFrameWidthDimension(r);
            if (this.GetState(2))
                this.FrameHeight = (r.Bottom - p.Y) / this.GetRelativeFrameHeightDimension(r);
        }

    }
}
