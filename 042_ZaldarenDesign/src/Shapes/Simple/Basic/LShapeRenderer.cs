/*
 * Draws the L outline for the "corner" element as six points and turns a drag of its frame handle
 * back into relative frame width and height. Both of these default to half of their measuring
 * dimension.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Runtime.Serialization;
using System;

namespace Zaldaren.Design.Shapes.Simple.Basic;

[Serializable]
public sealed class LShapeRenderer : FrameBaseShapeRenderer
{
    public const string LocalName = "corner";

    protected override XName XName => LocalName;

    protected override float DefaultFrameWidth => 0.5f;

    protected override float DefaultFrameHeight => 0.5f;

    /// <summary>
    /// The outline runs from the top of the vertical arm, down the left edge, along the bottom, up
    /// the right end and back to the inner corner. With r at (0,0) sized 100 by 100, frameWidth 20
    /// and frameHeight 30, the points are (20,0), (0,0), (0,100), (100,100), (100,70) and (20,70).
    /// </summary>
    public override PointF[] GetPoints(RectangleF r, float frameWidth, float frameHeight)
    {
        return
        [
            new PointF(r.Left + frameWidth, r.Top),
            new PointF(r.Left, r.Top),
            new PointF(r.Left, r.Bottom),
            new PointF(r.Right, r.Bottom),
            new PointF(r.Right, r.Bottom - frameHeight),
            new PointF(r.Left + frameWidth, r.Bottom - frameHeight)
        ];
    }

    /// <summary>
    /// The handle sits on the left edge, frame-height pixels above the bottom, at the top of the
    /// horizontal arm.
    /// </summary>
    protected override PointF GetFrameHeightCore(RectangleF bounds)
    {
        var r = bounds;

        float frameHeightInPixels = GetFrameHeightInPixels(r);

        return new PointF(r.Left, r.Bottom - frameHeightInPixels);
    }

    /// <summary>
    /// Each state flag gates one axis. Width is measured right from the left edge and height up
    /// from the bottom, and each is divided to give a relative value: a p.X 25 px from Left over a
    /// dimension of 100 gives 0.25.
    /// </summary>
    protected override void SetHandlePos(RectangleF r, PointF p)
    {
        if (GetState(1))
        {
            FrameWidth = (p.X - r.Left) / GetRelativeFrameWidthDimension(r);
        }

        if (GetState(2))
        {
            FrameHeight = (r.Bottom - p.Y) / GetRelativeFrameHeightDimension(r);
        }
    }

    public LShapeRenderer(IShape shape) : base(shape)
    {
    }

    public LShapeRenderer(LShapeRenderer other, CopyOptions copyOptions) : base(other, copyOptions)
    {
    }

    public LShapeRenderer(XElement xelement, IXContext context) : base(xelement, context)
    {
    }

    private LShapeRenderer(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
}
