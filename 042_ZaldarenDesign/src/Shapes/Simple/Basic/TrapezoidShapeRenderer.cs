/*
 * Draws a trapezoid whose bottom edge spans the full width and whose top edge is inset from both
 * sides by the handle's pixel offset. The handle sits on the top edge, offset pixels right of the
 * left edge, and its horizontal position sets the offset. The offset can reach at most half the
 * width, where the top collapses to a point. AddToPath builds the shape in normalized space and
 * warps it back; OnPaintAppearance fills, outlines, transforms and stores it.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Runtime.Serialization;
namespace Zaldaren.Design.Shapes.Simple.Basic;

[Serializable]
public sealed class TrapezoidShapeRenderer : OffsetDrawingShapeRenderer
{
    public const string LocalName = "trapezoid";

    public TrapezoidShapeRenderer(IShape shape)
        : base(shape) { }

    public TrapezoidShapeRenderer(TrapezoidShapeRenderer other, CopyOptions copyOptions)
        : base(other, copyOptions) { }

    public TrapezoidShapeRenderer(XElement xelement, IXContext context)
        : base(xelement, context) { }

    /// <inheritdoc />
    protected override XName XName => (XName)LocalName;

    /// <inheritdoc />
    protected override float GetMaximumRelativeOffset(RectangleF bounds) => Math.Abs(bounds.Width) / 2 / Math.Abs(GetRelativeDimension(bounds));

    /// <summary>
    /// Negates the relative dimension when the width is negative, so offsets derived from it change
    /// sign with a horizontally flipped rectangle.
    /// </summary>
    protected override float GetFlippedRelativeDimension(float relativeDimension, RectangleF bounds)
    {
        float result = relativeDimension;
        if (bounds.Width < 0)
        {
            result *= -1;
        }
        return result;
    }

    /// <inheritdoc />
    protected override PointF GetOffsetCore(RectangleF bounds) => new PointF(bounds.Left + GetOffsetInPixels(bounds), bounds.Top);

    /// <inheritdoc />
    protected override float GetOffsetFromHandlePos(RectangleF r, PointF p) =>
        (p.X - r.Left) / GetRelativeDimension(r);

    public override void AddToPath(GraphicsPath path, RectangleF bounds)
    {
        RectangleF r = ImagingHelper.NormalizeRectangle(bounds);
        float offset = this.GetOffsetInPixels(r);
        // Vertices run top-left, bottom-left, bottom-right, top-right. For example, width 100 with
        // offset 30 gives a top edge from 30 to 70.
        path.AddPolygon([
            new PointF(r.Left + offset, r.Top), new PointF(r.Left, r.Bottom), new PointF(r.Right, r.Bottom),
            new PointF(r.Right - offset, r.Top)
        ]);
        // Maps the trapezoid from the normalized rectangle back onto the original, possibly
        // flipped, bounds.
        Warp(path, bounds, r);
    }

    /// <inheritdoc />
    public override void OnPaintAppearance(PaintLayerEventArgs e)
    {
        var path = new GraphicsPath();
        AddToPath(path, e.Bounds);
        RectangleF r = ImagingHelper.NormalizeRectangle(e.Bounds);
        // The normalized rectangle is passed so fill and outline work in the same space the path
        // was built in.
        FillAndOutlinePath(e, path, r);
        TransformPath(path, e.Bounds);
        SetPath(path);
    }

    #region Serialization

    private TrapezoidShapeRenderer(SerializationInfo info, StreamingContext context)
        : base(info, context) { }

    #endregion
}
