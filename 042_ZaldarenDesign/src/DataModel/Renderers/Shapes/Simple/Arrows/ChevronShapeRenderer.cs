/*
 * Draws a chevron: a right-pointing head with a matching notch cut into the left end, shaped by
 * head width alone. The tail-height handle is dropped from both hit testing and the handle list,
 * and the th argument goes unused.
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
	public sealed class ChevronShapeRenderer : RightArrowBaseShapeRenderer<ChevronShapeRendererModel>, IChevronShapeRenderer 
	{
		protected override bool HandleContains(int x, int y)
		{
			if (this.HeadWidthRectangle.Contains(x, y))
			{

				if (this.IsDraggingVertex)
				{
					// Tail-height dragging is forced off, so a drag changes only head width.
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
			// hw becomes the distance from the left edge to the head base. The notch point at
			// r.Right − hw therefore lies head-width pixels in from the left.
			hw = r.Width - hw;
			path.AddPolygon(new[]
			{
				new PointF(r.Right, r.Top + r.Height / 2.0f),
				new PointF(r.Left + hw, r.Top),
				new PointF(r.Left, r.Top),
				new PointF(r.Right - hw, r.Top + r.Height / 2.0f),
				new PointF(r.Left, r.Bottom),
				new PointF(r.Left + hw, r.Bottom)
			});
		}

		 internal ChevronShapeRenderer(IShape shape, ChevronShapeRendererModel model) : base(shape, model) { }
		 private ChevronShapeRenderer(SerializationInfo info, StreamingContext context) : base(info, context) { }
	} // class ChevronShapeRenderer

} // namespace Zaldaren.Design.DataModel.Renderers.Shapes.Simple
