/*
 * Builds and paints a rectangle whose top-right corner is rounded by an arc while the other three
 * corners stay square. AddToPath gets the corner size from GetCornerInPixels on the normalized
 * bounds and traces the outline clockwise from the arc. OnPaintAppearance builds a fresh path
 * through AddToPath, fills and outlines it against the normalized rectangle, then transforms it
 * and hands it to SetPath.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Shapes.Simple.Rectangles;

[Serializable]
public sealed class RoundSingleCornerShapeRenderer : SnipSingleCornerShapeRenderer
{
    public const string LocalName = "roundSingleCorner";

    /// <inheritdoc />
    protected override XName XName => LocalName;

    /// <inheritdoc />
    public override void AddToPath(GraphicsPath path, RectangleF bounds)
    {
        // Tracing uses the normalized rectangle so the arc math sees positive width and height;
        // the flip is restored at the end.
        RectangleF rect = bounds.NormalizeRectangle();
        float cornerInPixels = GetCornerInPixels(rect);

        // A zero or negative corner size gives a plain rectangle.
        if (cornerInPixels > 0)
        {
            // The arc box is 2c square in the top-right corner, swept from 270 to 0 degrees; with
            // rect (0,0,100,50) and c=10 it runs from (90,0) to (100,10).
            path.AddArc(
                rect.Right - 2 * cornerInPixels,
                rect.Top,
                cornerInPixels * 2,
                cornerInPixels * 2,
                270,
                90
            );

            // Continues clockwise down the right edge, along the bottom and up the left side; the
            // top edge comes from closing back to the arc start.
            path.AddLines(new PointF[]
            {
                new(rect.Right, rect.Bottom),
                new(rect.Left, rect.Bottom),
                new(rect.Left, rect.Top)
            });
        }
        else
        {
            path.AddRectangle(rect);
        }

        path.CloseAllFigures();

        // When normalizing changed the rectangle, the three-point warp maps it back onto the
        // original corners, mirroring the shape so the rounded corner follows the flip.
        if (!bounds.Equals(rect))
        {
            path.WarpPath(
                new[]
                {
                    new PointF(bounds.Left, bounds.Top),
                    new PointF(bounds.Right, bounds.Top),
                    new PointF(bounds.Left, bounds.Bottom)
                }, rect);
        }
    }

    /// <inheritdoc />
    public override void OnPaintAppearance(PaintLayerEventArgs e)
    {
        var path = new GraphicsPath();
        AddToPath(path, e.Bounds);
        RectangleF rect = e.Bounds.NormalizeRectangle();

        // Fill and outline use the normalized rectangle, before TransformPath changes the path.
        FillAndOutlinePath(e, path, rect);
        TransformPath(path, e.Bounds);
        SetPath(path);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="RoundSingleCornerShapeRenderer"/> class.
    /// </summary>
    public RoundSingleCornerShapeRenderer(IShape shape) : base(shape)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="RoundSingleCornerShapeRenderer"/> class.
    /// </summary>
    public RoundSingleCornerShapeRenderer(RoundSingleCornerShapeRenderer other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="RoundSingleCornerShapeRenderer"/> class.
    /// </summary>
    public RoundSingleCornerShapeRenderer(XElement xelement, IXContext context) : base(xelement, context)
    {
    }

    private RoundSingleCornerShapeRenderer(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
}
