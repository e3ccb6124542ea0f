/*
 * Draws a double-headed horizontal arrow with two heads of equal width that share one head-width
 * value. The head-width handle sits on the left head. The tail-height handle sits on the shaft's
 * top edge at the base of the right head.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Arrows;

namespace Zaldaren.Design.DataModel.Renderers.Shapes.Simple.Arrows
{
	[Serializable]
	public sealed class LeftRightArrowShapeRenderer : RightArrowBaseShapeRenderer<LeftRightArrowShapeRendererModel> 
	{
		protected override float GetMaximumRelativeHeadWidth(RectangleF bounds)
		{
			// Halving the cap keeps the heads from overlapping. Example: 200 by 50 bounds give a
			// base cap of 4, halved to 2, so each head is at most 100 pixels, half the width.
			return base.GetMaximumRelativeHeadWidth(bounds) / 2f;
		}

		protected override float GetHeadWidthInPixels(RectangleF bounds)
		{
			return (this.GetRelativeDimension(bounds) * this.GetHeadWidth(bounds));
		}

		protected override PointF GetHeadWidthCore(RectangleF bounds)
		{
			var r = bounds;
			var hw = this.GetHeadWidthInPixels(bounds);

			return new PointF(r.Left + hw, r.Top);
		}


		protected override PointF GetTailHeightCore(RectangleF bounds)
		{
			var r = bounds;
			var hw = this.GetHeadWidthInPixels(bounds);

			// x is r.Right − hw, the base of the right head, so this handle moves whenever the
			// head width changes.
			return new PointF(r.Right - hw , r.Top + r.Height / 2.0f - r.Height * this.GetTailHeight(r) / 2.0f);
		}

		protected override void SetHandlePos(RectangleF r, PointF p)
		{
			if (this.GetState(STATE_DRAGGINGHEADWIDTH))
			{
				// Measured from the left edge, because this handle belongs to the left head.
				this.HeadWidth = (p.X - r.Left) / this.GetRelativeDimension(r);
			}

			if (this.GetState(STATE_DRAGGINGTAILHEIGHT))
			{
				this.TailHeight = 1.0f - (p.Y - r.Top) / (r.Height / 2.0f);
			}
		}

		protected override void AddPolygon(GraphicsPath path, RectangleF r, float hw, float th)
		{
			// Ten points: the right tip, the right head's top, the shaft top, the left head's top,
			// the left tip, then back along the bottom half.
			var mid = (r.Height - th) / 2.0f;
			path.AddPolygon(new[]
			{
				new PointF(r.Right, r.Top + r.Height / 2.0f),
				new PointF(r.Right - hw, r.Top),
				new PointF(r.Right - hw, r.Top + mid),
				new PointF(r.Left + hw, r.Top + mid),
				new PointF(r.Left + hw, r.Top),
				new PointF(r.Left, r.Top + r.Height / 2.0f),
				new PointF(r.Left + hw, r.Bottom),
				new PointF(r.Left + hw, r.Bottom - mid),
				new PointF(r.Right - hw, r.Bottom - mid),
				new PointF(r.Right - hw, r.Bottom)
			});
		}

		internal LeftRightArrowShapeRenderer(IShape shape, LeftRightArrowShapeRendererModel model) : base(shape, model) { }
		private LeftRightArrowShapeRenderer(SerializationInfo info, StreamingContext context) : base(info, context) { }
	} // class LeftRightArrowShapeRenderer

} // namespace Zaldaren.Design.DataModel.Renderers.Shapes.Simple
