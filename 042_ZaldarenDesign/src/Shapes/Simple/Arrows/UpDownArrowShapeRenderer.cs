/*
 * Renders a vertical arrow with a head at each end. It uses the up arrow's mapping: head width is
 * a depth down from the top and mirrored up from the bottom, and tail height is the shaft's share
 * of the width. Because two heads share the height, the head limit is halved. The tail handle also
 * sits at the bottom head's base instead of on the bottom edge.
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
public sealed class UpDownArrowShapeRenderer
	: RightArrowBaseShapeRenderer
{
	public const string LocalName = "upDownArrow";

	protected override XName XName => LocalName;

	protected override float GetMaximumRelativeHeadWidth(RectangleF bounds)
	{
		RectangleF r = ImagingHelper.NormalizeRectangle(bounds);
		if (r.Height > r.Width)
		{
			// Half the up arrow's limit: a 52 by 104 box gives 1, and a square gives 0.5.
			return 0.5F * (r.Height / r.Width);
		}

		return 0.5F;
	}

	protected override float GetHeadWidthInPixels(RectangleF bounds)
	{
		// Converts the stored relative head width to pixels. The same depth is used for both
		// heads.
		return GetRelativeDimension(bounds) * GetHeadWidth(bounds);
	}

	protected override PointF GetHeadWidthCore(RectangleF bounds)
	{
		RectangleF rectangleF = bounds;
		// The handle sits on the left edge at the top head's base.
		return new PointF(rectangleF.Left, rectangleF.Top + GetHeadWidthInPixels(bounds));
	}

	protected override float GetFlippedRelativeDimension(float relativeDimension, RectangleF bounds)
	{
		float newHeadWidth = relativeDimension;
		if (bounds.Height < 0)
		{
			// A negative height reverses the sign, as in the up-arrow renderer.
			newHeadWidth *= (-1);
		}

		return newHeadWidth;
	}

	protected override PointF GetTailHeightCore(RectangleF bounds)
	{
		RectangleF rectangleF = bounds;
		float num = GetHeadWidthInPixels(bounds);
		// The handle is raised by the head depth, to Bottom - num, because the shaft ends at the
		// bottom head's base rather than at Bottom.
		return new PointF(rectangleF.Left + (rectangleF.Width / 2F) - ((rectangleF.Width * GetTailHeight(rectangleF)) / 2F), rectangleF.Bottom - num);
	}

	protected override void SetHandlePos(RectangleF r, PointF p)
	{
		if (GetState(1))
		{
			// Converts the pointer's distance below the top back into a relative head width.
			HeadWidth = (p.Y - r.Top) / GetRelativeDimension(r);
		}

		if (GetState(2))
		{
			// Same inverse as the up arrow. Only the pointer's x matters, so the raised handle
			// height does not change the result.
			TailHeight = 1F - (((p.X - r.Left) / r.Width) * 2F);
		}
	}

	protected override void AddPolygon(GraphicsPath path, RectangleF r, float hw, float th)
	{
		float num = GetTailHeight(r);
		// The incoming hw and th are ignored and recomputed from the current head width and tail
		// height.
		hw = GetHeadWidthInPixels(r);
		th = (r.Width * num);
		float x = (r.Width - th) / 2F;
		// Ten points: the top apex, down the left side through the shaft to the bottom head's left
		// corner, the bottom apex, then back up the right side to the top head.
		path.AddPolygon([
			new PointF(r.Left + (r.Width / 2F), r.Top),
			new PointF(r.Left, r.Top + hw),
			new PointF(r.Left + x, r.Top + hw),
			new PointF(r.Left + x, r.Bottom - hw),
			new PointF(r.Left, r.Bottom - hw),
			new PointF(r.Left + (r.Width / 2F), r.Bottom),
			new PointF(r.Right, r.Bottom - hw),
			new PointF(r.Right - x, r.Bottom - hw),
			new PointF(r.Right - x, r.Top + hw),
			new PointF(r.Right, r.Top + hw)]);
	}

	public override IMargins GetMargins(RectangleF bounds, IMargins margins)
	{
		float tailHeight = GetTailHeight(bounds);
		float num = bounds.Width * tailHeight;
		// Same side inset as the up arrow. The top and bottom margins are zeroed even though heads
		// fill both ends.
		int horizontalMargin = (int)Math.Ceiling(Math.Abs((bounds.Width - num) / 2F));

		margins.SetAll(0);
		margins.Left = horizontalMargin;
		margins.Right = horizontalMargin;
		return margins;
	}

	public UpDownArrowShapeRenderer(IShape shape)
		: base(shape) { }

	public UpDownArrowShapeRenderer(UpDownArrowShapeRenderer other, CopyOptions copyOptions)
		: base(other, copyOptions) { }

	public UpDownArrowShapeRenderer(XElement xelement, IXContext context)
		: base(xelement, context) { }

	private UpDownArrowShapeRenderer(SerializationInfo info, StreamingContext context)
		: base(info, context) { }
}
