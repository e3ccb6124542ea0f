/*
 * Draws a downward arrow by turning the base geometry on its side. Head width is measured up from
 * the bottom, tail height is a fraction of the width, and a negative height flips the sign.
 * Handles, drag inversion and the polygon are all rewritten for the vertical axis, and GetMargins
 * reports the gap on each side of the shaft.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Arrows;
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design.DataModel.Renderers.Shapes.Simple.Arrows
{
	[Serializable]
	public sealed class DownArrowShapeRenderer : RightArrowBaseShapeRenderer<DownArrowShapeRendererModel>
	{
		protected override float GetMaximumRelativeHeadWidth(RectangleF bounds)
		{
			var r = ImagingHelper.NormalizeRectangle(bounds);

			if (r.Height > r.Width)
			{
				// When the bounds are taller than wide, the head can span the full height.
				// Example: 50 by 200 bounds give 4 × 50 = 200 pixels.
				return (r.Height / r.Width);
			}

			return 1.0f;
		}

		protected override float GetHeadWidthInPixels(RectangleF bounds)
		{
			return (this.GetRelativeDimension(bounds) * this.GetHeadWidth(bounds));
		}

		protected override PointF GetHeadWidthCore(RectangleF bounds)
		{
			var r = bounds;
			var hw = this.GetHeadWidthInPixels(bounds);

			// The handle is on the left edge where the head begins, hw pixels up from the bottom.
			return new PointF(r.Left, r.Bottom - hw);
		}

		protected override float GetFlippedRelativeDimension(float relativeDimension, RectangleF bounds)
		{
			var dim = relativeDimension;
			if (bounds.Height < 0.0f) { dim *= -1.0f; }

			return dim;
		}

		protected override PointF GetTailHeightCore(RectangleF bounds)
		{
			var r = bounds;

			// On the top edge at the shaft's left side; width 100 and tail height 0.4 give x =
			// left + 30.
			return new PointF(r.Left + r.Width / 2.0f - r.Width * this.GetTailHeight(r) / 2.0f , r.Top);
		}

		protected override void SetHandlePos(RectangleF r, PointF p)
		{
			if (this.GetState(STATE_DRAGGINGHEADWIDTH))
			{
				// The distance from the bottom edge to the pointer, in relative units.
				this.HeadWidth = (r.Bottom - p.Y) / this.GetRelativeDimension(r);
			}

			if (this.GetState(STATE_DRAGGINGTAILHEIGHT))
			{
				// Mirrors the base tail formula along x: the pointer at left + 30 on width 100
				// gives 0.4.
				this.TailHeight = 1.0f - (p.X - r.Left) / (r.Width / 2.0f);
			}
		}

		protected override void AddPolygon(GraphicsPath path, RectangleF r, float hw, float th)
		{
			// Both values are recomputed from r and the arguments are ignored, because AddToPath
			// scales tail height by the height rather than the width.
			th = this.GetTailHeight(r);

			hw = this.GetHeadWidthInPixels(r);
			th = r.Width * th;

			var mid = (r.Width - th) / 2.0f;
			path.AddPolygon(new[]
			{
				new PointF(r.Left + r.Width / 2.0f, r.Bottom),
				new PointF(r.Left, r.Bottom - hw),
				new PointF (r.Left + mid, r.Bottom - hw),
				new PointF(r.Left + mid, r.Top),
				new PointF(r.Right - mid, r.Top),
				new PointF(r.Right - mid, r.Bottom - hw),
				new PointF(r.Right, r.Bottom - hw)
			});
		}

		public override IMargins GetMargins(RectangleF bounds, IMargins margins)
		{
			var th = this.GetTailHeight(bounds);
			var thInPixels = bounds.Width * th;
			// The gap between each side and the shaft, rounded up. Example: width 100 and tail
			// height 0.4 give a 40-pixel shaft and margins of 30.
			var marginInPixels = (int) Math.Ceiling(Math.Abs((bounds.Width - thInPixels) / 2.0f));

			margins.SetAll(0);
			margins.Left = marginInPixels;
			margins.Right = marginInPixels;
			return margins;
		}

		internal DownArrowShapeRenderer(IShape shape, DownArrowShapeRendererModel model) : base(shape, model) { }
		private DownArrowShapeRenderer(SerializationInfo info, StreamingContext context) : base(info, context) { }
	} // class DownArrowShapeRenderer

} // namespace Zaldaren.Design.DataModel.Renderers.Shapes.Simple
