/*
 * Draws a pentagon arrow: a rectangular body with a pointed right end, shaped by head width alone.
 * The tail-height handle is removed from hit testing and from the handle list, and th is unused
 * because the body fills the whole height.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Arrows;
using Zaldaren.Design.Shapes.Simple.Arrows;

namespace Zaldaren.Design.DataModel.Renderers.Shapes.Simple.Arrows
{
	[Serializable]
	public sealed class PentagonArrowShapeRenderer : RightArrowBaseShapeRenderer<PentagonArrowShapeRendererModel>, IPentagonArrowShapeRenderer 
	{
		protected override bool HandleContains(int x, int y)
		{
			if (this.HeadWidthRectangle.Contains(x, y))
			{

				if (this.IsDraggingVertex)
				{
					// Tail-height dragging is forced off.
					this.SetState(STATE_DRAGGINGHEADWIDTH, true);
					this.SetState(STATE_DRAGGINGTAILHEIGHT, false);
				}

				return true;
			}

			return false;
		}

		public override PointF[] GetHandlePoints(RectangleF r)
		{
			var hw = this.GetHeadWidthCore(r);

			return new[]
			{
				hw
			};
		}

		protected override void AddPolygon(GraphicsPath path, RectangleF r, float hw, float th)
		{
			// hw becomes the body length from the left edge, so the base of the point lies
			// head-width pixels in from the right.
			hw = r.Width - hw;
			path.AddPolygon(new[]
			{
				new PointF(r.Right, r.Top + r.Height / 2.0f),
				new PointF(r.Left + hw, r.Top),
				new PointF(r.Left, r.Top),
				new PointF(r.Left, r.Bottom),
				new PointF(r.Left + hw, r.Bottom)
			});
		}

		 internal PentagonArrowShapeRenderer(IShape shape, PentagonArrowShapeRendererModel model) : base(shape, model) { }
		 private PentagonArrowShapeRenderer(SerializationInfo info, StreamingContext context) : base(info, context) { }
	} // class PentagonArrowShapeRenderer

} // namespace Zaldaren.Design.DataModel.Renderers.Shapes.Simple
