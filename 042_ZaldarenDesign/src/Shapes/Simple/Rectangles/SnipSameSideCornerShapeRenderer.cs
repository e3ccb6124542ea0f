/*
 * Draws an eight-point outline in which both top corners are snipped by rw and both bottom corners
 * by lw. It overrides DoubleCornerRectangleShapeRenderer, setting the default left value to zero
 * and placing the left corner point on the bottom edge so it matches the snips that lw controls.
 * Equal consecutive points collapse when a value is zero, leaving those corners square.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Shapes.Simple.Rectangles;

[Serializable]
public sealed class SnipSameSideCornerShapeRenderer : DoubleCornerRectangleShapeRenderer, 
    ISnipSameSideCornerShapeRenderer
{
    public const string LocalName = "snipSameSideCorner";

    /// <inheritdoc />
    protected override XName XName => LocalName;

    /// <inheritdoc />
    protected override float DefaultLeftCorner => default;

    /// <inheritdoc />
    protected override PointF GetLeftCornerCore(RectangleF bounds)
    {
        // The point sits lw to the right of the bottom-left corner, where the bottom-left snip
        // meets the bottom edge.
        return new PointF(bounds.Left + GetLeftCornerInPixels(bounds), bounds.Bottom);
    }

    /// <inheritdoc />
    protected override void AddPolygon(GraphicsPath path, RectangleF r, float lw, float rw)
    {
        // Growing this copy by one unit pushes Right and Bottom one unit outward, with the
        // caller's rectangle left unchanged.
        r.Width++;
        r.Height++;

        // Points run counter-clockwise from the top edge. With r grown to (0,0,101,51), rw=10 and
        // lw=0, the top cuts are (10,0)-(0,10) and (101,10)-(91,0), and the bottom points coincide
        // at square corners.
        path.AddPolygon(new PointF[]
        {
            new(r.Right - rw, r.Top),
            new(r.Left + rw, r.Top),
            new(r.Left, r.Top + rw),
            new(r.Left, r.Bottom - lw),
            new(r.Left + lw, r.Bottom),
            new(r.Right - lw, r.Bottom),
            new(r.Right, r.Bottom - lw),
            new(r.Right, r.Top + rw),
        });
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SnipSameSideCornerShapeRenderer"/> class.
    /// </summary>
    public SnipSameSideCornerShapeRenderer(IShape shape) : base(shape)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SnipSameSideCornerShapeRenderer"/> class.
    /// </summary>
    public SnipSameSideCornerShapeRenderer(SnipSameSideCornerShapeRenderer other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SnipSameSideCornerShapeRenderer"/> class.
    /// </summary>
    public SnipSameSideCornerShapeRenderer(XElement xelement, IXContext context) : base(xelement, context)
    {
    }

    private SnipSameSideCornerShapeRenderer(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
}
