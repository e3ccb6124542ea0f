/*
 * Draws a right arrow whose shaft starts some distance in from the left edge, with two thin bars
 * in the gap. It caps the head width below the inherited limit and replaces AddPolygon. The
 * replacement adds the arrow polygon and then the two bar rectangles to the same path.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Runtime.Serialization;
#nullable disable

namespace Zaldaren.Design.Shapes.Simple.Arrows;

[Serializable]
public sealed class StripedRightArrowShapeRenderer
	: RightArrowBaseShapeRenderer
{
	public const string LocalName = "stripedRightArrow";

	protected override XName XName => LocalName;

	protected override float GetMaximumRelativeHeadWidth(RectangleF bounds)
	{
		// The limit is 84% of the inherited one, so an inherited limit of 0.5 becomes 0.42.
		return 0.84f * base.GetMaximumRelativeHeadWidth(bounds);
	}

	protected override void AddPolygon(GraphicsPath path, RectangleF r, float hw, float th)
	{
		// Keeps the shaft and bars at least one unit tall.
		th = Math.Max(th, 1F);
		// a is the gap above and below the shaft. With Height 100 and th 40, a is 30, so the shaft
		// spans Top+30 to Top+70.
		float a = (r.Height - th) / 2F;
		// Offsets scale with width up to fixed caps. Width 200 gives b 20, c 4, and d and e 8
		// each. Width 1000 hits the caps of 39, 9, 16 and 16.
		float b = Math.Min(r.Width * 0.1f, 39f);
		float c = Math.Min(r.Width * 0.02f, 9f);
		float d = Math.Min(r.Width * 0.04f, 16f);
		float e = Math.Min(r.Width * 0.04f, 16f);
		// Seven points: the tip at right middle, the head's top corner, then the shaft shortened
		// to begin at Left + b, then the head's bottom corner.
		path.AddPolygon([
			new PointF(r.Right, r.Top + (r.Height / 2F)),
			new PointF(r.Right - hw, r.Top),
			new PointF(r.Right - hw, r.Top + a),
			new PointF(r.Left + b, r.Top + a),
			new PointF(r.Left + b, r.Bottom - a),
			new PointF(r.Right - hw, r.Bottom - a),
			new PointF(r.Right - hw, r.Bottom),]);
		// With Width 200 the bars span 8 to 16 and 0 to 4 on the shaft's vertical band. That
		// leaves a gap before the shaft starts at 20.
		path.AddRectangle(new RectangleF(r.Left + d, r.Top + a, e, th));
		path.AddRectangle(new RectangleF(r.Left, r.Top + a, c, th));
	}

	public StripedRightArrowShapeRenderer(IShape shape)
		: base(shape) { }

	public StripedRightArrowShapeRenderer(StripedRightArrowShapeRenderer other, CopyOptions copyOptions)
		: base(other, copyOptions) { }

	public StripedRightArrowShapeRenderer(XElement xelement, IXContext context)
		: base(xelement, context) { }

	private StripedRightArrowShapeRenderer(SerializationInfo info, StreamingContext context)
		: base(info, context) { }
}
