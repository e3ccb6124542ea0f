/*
 * Renders an upward arrow by laying the right-arrow parameters on the vertical axis. Head width is
 * a depth measured down from the top edge, and tail height is the shaft's share of the bounds
 * width. The head and tail handle positions, SetHandlePos, AddPolygon and GetMargins all use this
 * same mapping, so a change to one must be mirrored in the others.
 */
#nullable disable
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Drawing.Imaging;
using System;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Shapes.Simple.Arrows;

[Serializable]
public class UpArrowShapeRenderer
	: RightArrowBaseShapeRenderer
{
	public const string LocalName = "upArrow";

	protected override XName XName => LocalName;

	protected override float GetMaximumRelativeHeadWidth(RectangleF bounds)
	{
		// The head may grow up to Height/Width. A 52 by 104 box gives 2, while a square or wide
		// box gives 1.
		RectangleF r = ImagingHelper.NormalizeRectangle(bounds);
		if (r.Height > r.Width)
		{
			return r.Height / r.Width;
		}

		return 1;
	}

	protected override float GetHeadWidthInPixels(RectangleF bounds)
	{
		// Head width is kept relative to GetRelativeDimension, and multiplying converts it to
		// pixels below the top.
		return GetRelativeDimension(bounds) * GetHeadWidth(bounds);
	}

	protected override PointF GetHeadWidthCore(RectangleF bounds)
	{
		RectangleF rectangleF = bounds;
		// The head handle sits on the left edge, level with the head's base.
		return new PointF(rectangleF.Left, rectangleF.Top + GetHeadWidthInPixels(bounds));
	}

	protected override float GetFlippedRelativeDimension(float relativeDimension, RectangleF bounds)
	{
		float newHeadWidth = relativeDimension;
		if (bounds.Height < 0)
		{
			// A negative height, meaning the shape is flipped vertically, reverses the sign so the
			// value follows the flipped direction.
			newHeadWidth *= (-1);
		}

		return newHeadWidth;
	}

	protected override PointF GetTailHeightCore(RectangleF bounds)
	{
		RectangleF rectangleF = bounds;
		// The tail handle sits on the bottom edge at the shaft's left side. With Width 52 and tail
		// 0.5, it is at Left + 26 - 13 = Left + 13.
		return new PointF(rectangleF.Left + (rectangleF.Width / 2F) - ((rectangleF.Width * GetTailHeight(rectangleF)) / 2F), rectangleF.Bottom);
	}

	protected override void SetHandlePos(RectangleF r, PointF p)
	{
		if (GetState(1))
		{
			// This is the inverse of GetHeadWidthCore: the pointer's distance below the top is
			// converted back to a relative value.
			HeadWidth = (p.Y - r.Top) / GetRelativeDimension(r);
		}

		if (GetState(2))
		{
			// This is the inverse of GetTailHeightCore. A pointer at Left + 13 with Width 52 gives
			// 1 - 0.25 * 2 = 0.5.
			TailHeight = 1F - (((p.X - r.Left) / r.Width) * 2F);
		}
	}

	protected override void AddPolygon(GraphicsPath path, RectangleF r, float hw, float th)
	{
		float num = GetTailHeight(r);
		// The hw and th arguments are ignored and recomputed from the shape's current values.
		hw = GetHeadWidthInPixels(r);
		th = (r.Width * num);
		// x is each side's inset from the shaft. Width 52 and tail 0.5 give th 26 and x 13.
		float x = (r.Width - th) / 2F;
		// Seven points: the apex at top center, the head's base corners at Top + hw, and the shaft
		// running down to Bottom.
		path.AddPolygon([
			new PointF(r.Left + (r.Width / 2F), r.Top),
			new PointF(r.Left, r.Top + hw),
			new PointF(r.Left + x, r.Top + hw),
			new PointF(r.Left + x, r.Bottom),
			new PointF(r.Right - x, r.Bottom),
			new PointF(r.Right - x, r.Top + hw),
			new PointF(r.Right, r.Top + hw)]);
	}

	public override IMargins GetMargins(RectangleF bounds, IMargins margins)
	{
		float tailHeight = GetTailHeight(bounds);
		float num = bounds.Width * tailHeight;
		// Each side margin is the shaft inset rounded up, 13 in the example above. Abs keeps it
		// non-negative when the width is negative.
		int horizontalMargin = (int)Math.Ceiling(Math.Abs((bounds.Width - num) / 2F));

		// The top and bottom margins are zero.
		margins.SetAll(0);
		margins.Left = horizontalMargin;
		margins.Right = horizontalMargin;
		return margins;
	}

	public UpArrowShapeRenderer(IShape shape)
		: base(shape) { }

	public UpArrowShapeRenderer(UpArrowShapeRenderer other, CopyOptions copyOptions)
		: base(other, copyOptions) { }

	public UpArrowShapeRenderer(XElement xelement, IXContext context)
		: base(xelement, context) { }

	protected UpArrowShapeRenderer(SerializationInfo info, StreamingContext context)
		: base(info, context) { }
}
