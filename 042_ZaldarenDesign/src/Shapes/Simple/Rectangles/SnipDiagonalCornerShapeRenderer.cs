using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Shapes.Simple.Rectangles;

[Serializable]
public sealed class SnipDiagonalCornerShapeRenderer : DoubleCornerRectangleShapeRenderer, ISnipDiagonalCornerShapeRenderer
{
    public const string LocalName = "snipDiagCorner";

    /// <inheritdoc />
    protected override XName XName => LocalName;

    /// <inheritdoc />
    protected override float DefaultLeftCorner => default;

    /// <inheritdoc />
    protected override void AddPolygon(GraphicsPath path, RectangleF r, float lw, float rw)
    {
        // Grows the rectangle by one unit on the right and bottom so the outline covers the last
        // pixel row and column.
        r.Width++;
        r.Height++;

        // The left width snips top-left and bottom-right, the right width snips top-right and
        // bottom-left; a zero width makes two points coincide and leaves those corners square.
        path.AddPolygon(new PointF[]
        {
            new(r.Right - rw, r.Top),
            new(r.Left + lw, r.Top),
            new(r.Left, r.Top + lw),
            new(r.Left, r.Bottom - rw),
            new(r.Left + rw, r.Bottom),
            new(r.Right - lw, r.Bottom),
            new(r.Right, r.Bottom - lw),
            new(r.Right, r.Top + rw),
        });
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SnipDiagonalCornerShapeRenderer"/> class.
    /// </summary>
    public SnipDiagonalCornerShapeRenderer(IShape shape) : base(shape)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SnipDiagonalCornerShapeRenderer"/> class.
    /// </summary>
    public SnipDiagonalCornerShapeRenderer(SnipDiagonalCornerShapeRenderer other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SnipDiagonalCornerShapeRenderer"/> class.
    /// </summary>
    public SnipDiagonalCornerShapeRenderer(XElement xelement, IXContext context) : base(xelement, context)
    {
    }

    private SnipDiagonalCornerShapeRenderer(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
}
