using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Shapes.Simple.Rectangles;

/// <summary>
/// Rounds the two top corners with the right width and the two bottom corners with the left
/// width.
/// </summary>
[Serializable]
public sealed class RoundSameSideCornerShapeRenderer : DoubleCornerRectangleShapeRenderer,
    IRoundSameSideCornerShapeRenderer
{
    public const string LocalName = "roundSameSideCorner";

    /// <inheritdoc />
    protected override XName XName => LocalName;

    /// <inheritdoc />
    protected override PointF GetLeftCornerCore(RectangleF bounds)
    {
        // The left handle sits on the bottom edge because the left width controls the bottom
        // corners here.
        return new PointF(bounds.Left + GetLeftCornerInPixels(bounds), bounds.Bottom);
    }

    /// <inheritdoc />
    protected override void AddPolygon(GraphicsPath path, RectangleF r, float lw, float rw)
    {
        // A side without rounding keeps its corners square.
        if (rw > 0)
        {
            // Arc boxes are twice the corner size, so each quarter arc spans the corner width.
            path.AddArc(r.Left, r.Top, rw * 2, rw * 2, 180, 90);
            path.AddArc(r.Right - rw * 2, r.Top, rw * 2, rw * 2, 270, 90);
        }
        else
        {
            path.AddLines(new[]
            {
                new PointF(r.Left, r.Bottom - lw),
                new PointF(r.Left, r.Top),
                new PointF(r.Right, r.Top),
                new PointF(r.Right, r.Bottom - lw)
            });
        }

        if (lw > 0)
        {
            path.AddArc(r.Right - lw * 2, r.Bottom - lw * 2, lw * 2, lw * 2, 360, 90);
            path.AddArc(r.Left, r.Bottom - lw * 2, lw * 2, lw * 2, 90, 90);
        }
        else
        {
            path.AddLines(new[]
            {
                new PointF(r.Right, r.Top + rw),
                new PointF(r.Right, r.Bottom),
                new PointF(r.Left, r.Bottom),
                new PointF(r.Left, r.Top + rw)
            });
        }

        path.CloseAllFigures();
    }

    public RoundSameSideCornerShapeRenderer(IShape shape)
        : base(shape)
    {
    }

    public RoundSameSideCornerShapeRenderer(RoundSameSideCornerShapeRenderer other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    public RoundSameSideCornerShapeRenderer(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    private RoundSameSideCornerShapeRenderer(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
