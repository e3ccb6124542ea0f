/*
 * Supplies the outline for a rectangle whose top-left corner is rounded with radius lw and whose
 * top-right corner is cut diagonally by rw. The other two corners stay square. The work is done in
 * an AddPolygon override of DoubleCornerRectangleShapeRenderer, which passes in the two corner
 * sizes.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Shapes.Simple.Rectangles;

[Serializable]
public sealed class SnipAndRoundSingleCornerShapeRenderer :
    DoubleCornerRectangleShapeRenderer,
    ISnipAndRoundSingleCornerShapeRenderer
{
    public const string LocalName = "snipRoundSingleCorner";

    /// <inheritdoc />
    protected override XName XName => LocalName;

    /// <inheritdoc />
    protected override void AddPolygon(GraphicsPath path, RectangleF r, float lw, float rw)
    {
        // RectangleF is a struct, so growing it by one unit only affects this copy, and Right and
        // Bottom below move one unit outward.
        r.Width++;
        r.Height++;

        if (lw > 0)
        {
            // The arc runs from 180 to 270 degrees in a 2lw box, from (Left, Top+lw) to (Left+lw,
            // Top); with lw=8 at the origin that is (0,8) to (8,0).
            path.AddArc(r.Left, r.Top, 2 * lw, 2 * lw, 180, 90);
        }
        else
        {
            // Without rounding, the figure still needs a starting segment, so it begins at the
            // square top-left corner.
            path.AddLine(new PointF(r.Left, r.Bottom), new PointF(r.Left, r.Top));
        }

        // With r grown to width 101 and rw=10, the snip runs from (91,0) to (101,10).
        path.AddLines(new PointF[]
        {
            new(r.Right - rw, r.Top),
            new(r.Right, r.Top + rw),
            new(r.Right, r.Bottom),
            new(r.Left, r.Bottom)
        });

        // Closing joins the bottom-left point back to the figure start, which forms the left edge.
        path.CloseAllFigures();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SnipAndRoundSingleCornerShapeRenderer"/> class.
    /// </summary>
    public SnipAndRoundSingleCornerShapeRenderer(IShape shape) : base(shape)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SnipAndRoundSingleCornerShapeRenderer"/> class.
    /// </summary>
    public SnipAndRoundSingleCornerShapeRenderer(SnipAndRoundSingleCornerShapeRenderer other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SnipAndRoundSingleCornerShapeRenderer"/> class.
    /// </summary>
    public SnipAndRoundSingleCornerShapeRenderer(XElement xelement, IXContext context) : base(xelement, context)
    {
    }

    private SnipAndRoundSingleCornerShapeRenderer(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
