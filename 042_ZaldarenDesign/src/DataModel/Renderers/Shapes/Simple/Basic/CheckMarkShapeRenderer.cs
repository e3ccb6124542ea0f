/*
 * Renders a check mark as one six-point polygon inside the bounds, with a single frame-width
 * handle that sets the stroke thickness.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Runtime.Serialization;

using Zaldaren.DataModel;
using Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Basic;
using Zaldaren.Design.Shapes;

namespace Zaldaren.Design.DataModel.Renderers.Shapes.Simple.Basic
{
    [Serializable]
    public sealed class CheckMarkShapeRenderer : FrameBaseShapeRenderer<CheckMarkShapeRendererModel>
    {
        internal CheckMarkShapeRenderer(IShape shape, CheckMarkShapeRendererModel model)
            : base(shape, model)
        {

        }

        private CheckMarkShapeRenderer(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        public override PointF[] GetPoints(RectangleF r, float frameWidth, float frameHeight)
        {
            // The stroke thickness is half the frame width, capped at a sixth of the shape's
            // width. Width 120 with frame width 30 gives min(15, 20) = 15.
            float frameShortSide = Math.Min(frameWidth / 2, r.Width / 6);
            return new PointF[]
            {
                new PointF(r.Right - frameShortSide, r.Top),
                new PointF(r.Left + r.Width / 4, r.Top + r.Height * 0.7f),
                new PointF(r.Left + frameShortSide, r.Top + r.Height * 0.6f),
                new PointF(r.Left , r.Top + r.Height *0.6f + frameShortSide),
                new PointF(r.Left + r.Width / 4, r.Bottom),
                new PointF(r.Right, r.Top + frameShortSide)
            };
        }

        /// <summary>
        /// Only the frame-width handle is exposed.
        /// </summary>
        public override PointF[] GetHandlePoints(RectangleF r)
        {
            return new PointF[] { 
                    GetFrameWidthCore(r),
                    };
        }
        /// <summary>
        /// Returns the point on the left edge that is the frame height in pixels above Bottom.
        /// </summary>
        protected override PointF GetFrameHeightCore(RectangleF bounds)
        {
            RectangleF r = bounds;
            float frameHeight = GetFrameHeightInPixels(r);
            return new PointF(r.Left, r.Bottom - frameHeight);
        }

        /// <summary>
        /// State 1 turns the handle's horizontal distance from Left into a relative frame width.
        /// State 2 turns its height above Bottom into a relative frame height.
        /// </summary>
        protected override void SetHandlePos(RectangleF r, PointF p)
        {
            if (GetState(1))
            {
                FrameWidth = (p.X - r.Left) / GetRelativeFrameWidthDimension(r);
            }
            if (GetState(2))
            {
                FrameHeight = (r.Bottom - p.Y) / GetRelativeFrameHeightDimension(r);
            }
        }


    }
}
