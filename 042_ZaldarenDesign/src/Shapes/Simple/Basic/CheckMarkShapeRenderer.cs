/*
 * Draws a check mark as a six-point polygon in the bounds, with its stroke thickness taken from
 * the frame width. Only the frame-width handle point is offered, but the drag logic maps both
 * frame handles back to FrameWidth and FrameHeight.
 */
using System.Drawing;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Resources;
using System;

namespace Zaldaren.Design.Shapes.Simple.Basic;

[Serializable]
public sealed class CheckMarkShapeRenderer : FrameBaseShapeRenderer
{
    public new const string LocalName = "checkMark";

    protected override XName XName => LocalName;

    /// <summary>
    /// Frame width and height both start at a quarter.
    /// </summary>
    protected override float DefaultFrameWidth => 0.25f;

    protected override float DefaultFrameHeight => 0.25f;

    public override PointF[] GetHandlePoints(RectangleF r)
    {
        return [GetFrameWidthCore(r)];
    }

    public override PointF[] GetPoints(RectangleF r, float frameWidth, float frameHeight)
    {
        // Half the frame width, capped at a sixth of the width: with width 120 and frame width 30,
        // dw is min(15, 20) = 15. The points run from the upper-right tip to the inner corner, out
        // to the left arm, down to the bottom vertex and back up to the right tip, each offset by
        // dw.
        float dw = Math.Min(frameWidth / 2, r.Width / 6);
        PointF[] pts = [
                           new PointF(r.Right - dw, r.Top),
                           new PointF(r.Left + r.Width / 4, r.Top + r.Height * .7f),
                           new PointF(r.Left + dw, r.Top + r.Height * .6f),
                           new PointF(r.Left, r.Top + r.Height * .6f + dw),
                           new PointF(r.Left + r.Width / 4, r.Bottom),
                           new PointF(r.Right, r.Top + dw),
                       ];
        return pts;
    }

    protected override PointF GetFrameHeightCore(RectangleF bounds)
    {
        RectangleF r = bounds;
        // The height handle sits on the left edge, measured up from the bottom.
        return new PointF(r.Left, r.Bottom - GetFrameHeightInPixels(r));
    }

    protected override void SetHandlePos(RectangleF r, PointF p)
    {
        // These are inverses of the handle positions: width is measured from the left edge and
        // height up from the bottom, each divided by its relative dimension. The base SetHandlePos
        // is not called.
        if (GetState(STATE_DRAGGINGFRAMEWIDTH))
            FrameWidth = (p.X - r.Left) / GetRelativeFrameWidthDimension(r);
        if (GetState(STATE_DRAGGINGFRAMEHEIGHT))
            FrameHeight = (r.Bottom - p.Y) / GetRelativeFrameHeightDimension(r);
    }

    public CheckMarkShapeRenderer(IShape shape) : base(shape)
    {
    }

    public CheckMarkShapeRenderer(CheckMarkShapeRenderer other, CopyOptions copyOptions) : base(other, copyOptions) { }

    public CheckMarkShapeRenderer(XElement xelement, IXContext context) : base(xelement, context) { }
    #region Serialization

    private CheckMarkShapeRenderer(SerializationInfo info, StreamingContext context) : base (info, context)
    {
    }
    #endregion
}
