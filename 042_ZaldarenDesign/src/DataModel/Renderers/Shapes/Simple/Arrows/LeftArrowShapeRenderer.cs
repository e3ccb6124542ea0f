/*
 * Draws a left-pointing arrow by mirroring the base right arrow: the head is measured in from the
 * left edge and the tail-height handle moves to the right edge. The unit, caps and undo-aware
 * setters are inherited unchanged.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Arrows;

namespace Zaldaren.Design.DataModel.Renderers.Shapes.Simple.Arrows
{
	[Serializable]
	public sealed class LeftArrowShapeRenderer : RightArrowBaseShapeRenderer<LeftArrowShapeRendererModel> 
	{
		protected override PointF GetHeadWidthCore(RectangleF bounds)
		{
			var r = bounds;
			var hw = this.GetHeadWidthInPixels(bounds);

			// The handle is on the top edge, hw pixels in from the left, where the head meets the
			// shaft.
			return new PointF(r.Left + hw, r.Top);
		}


		protected override PointF GetTailHeightCore(RectangleF bounds)
		{
			var r = bounds;

			return new PointF(r.Right, r.Top + r.Height / 2.0f - r.Height * this.GetTailHeight(r) / 2.0f);
		}

		protected override void SetHandlePos(RectangleF r, PointF p)
		{
			if (this.GetState(STATE_DRAGGINGHEADWIDTH))
			{
				// The distance from the left edge to the pointer, in relative units.
				this.HeadWidth = (p.X - r.Left) / this.GetRelativeDimension(r);
			}

			if (this.GetState(STATE_DRAGGINGTAILHEIGHT))
			{
				this.TailHeight = 1.0f - (p.Y - r.Top) / (r.Height / 2.0f);
			}
		}

		protected override void AddPolygon(GraphicsPath path, RectangleF r, float hw, float th)
		{
			// Starts at the shaft's top-right corner, then runs through the head's top corner, the
			// tip at left-middle and the bottom corner, and returns along the shaft.
			var mid = (r.Height - th) / 2.0f;
			path.AddPolygon(new[]
			{
				new PointF(r.Right, r.Top + mid),
				new PointF(r.Left + hw, r.Top + mid),

				new PointF(r.Left + hw, r.Top),
				new PointF(r.Left, r.Top + r.Height / 2.0f),
				new PointF(r.Left + hw, r.Bottom),
				
				new PointF(r.Left + hw, r.Bottom - mid),
				new PointF(r.Right, r.Bottom - mid),
			});
		}

		internal LeftArrowShapeRenderer(IShape shape, LeftArrowShapeRendererModel model) : base(shape, model) { }
		private LeftArrowShapeRenderer(SerializationInfo info, StreamingContext context) : base(info, context) { }
	} // class LeftArrowShapeRenderer

} // namespace Zaldaren.Design.DataModel.Renderers.Shapes.Simple
