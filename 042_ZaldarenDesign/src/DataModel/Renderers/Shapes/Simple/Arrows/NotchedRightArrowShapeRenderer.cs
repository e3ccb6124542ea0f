/*
 * Draws a right arrow with a V-shaped notch in its left end; everything except the polygon comes
 * from the base arrow.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Arrows;

namespace Zaldaren.Design.DataModel.Renderers.Shapes.Simple.Arrows
{
	[Serializable]
	public sealed class NotchedRightArrowShapeRenderer : RightArrowBaseShapeRenderer<NotchedRightArrowShapeRendererModel>
	{
		protected override void AddPolygon(GraphicsPath path, RectangleF r, float hw, float th)
		{
			// The notch point is at r.Left + hw / 2 on the middle line, so the notch is half as
			// deep as the head is wide. Example: a 60-pixel head gives a 30-pixel notch.
			var mid = (r.Height - th) / 2.0f;
			path.AddPolygon(new[]
			{
				new PointF(r.Right, r.Top + r.Height / 2.0f),
				new PointF(r.Right - hw, r.Top),
				new PointF(r.Right - hw, r.Top + mid),
				new PointF(r.Left, r.Top + mid),
				new PointF(r.Left + hw / 2.0f, r.Top + r.Height / 2.0f),
				new PointF(r.Left, r.Bottom - mid),
				new PointF(r.Right - hw, r.Bottom - mid),
				new PointF(r.Right - hw, r.Bottom)
			});
		}

		internal NotchedRightArrowShapeRenderer(IShape shape, NotchedRightArrowShapeRendererModel model) : base(shape, model) { }
		private NotchedRightArrowShapeRenderer(SerializationInfo info, StreamingContext context) : base(info, context) { }
	} // class NotchedRightArrowShapeRenderer

} // namespace Zaldaren.Design.DataModel.Renderers.Shapes.Simple
