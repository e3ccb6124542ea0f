/*
 * Draws a diagonal stripe: the band between the bottom-left to top-right diagonal and a parallel
 * line nearer the top-left corner. The band width is the offset fraction held by
 * OffsetDrawingShapeRenderer, changed with one handle on the left edge, and measured against the
 * signed height.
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
public sealed class DiagonalStripeShapeRenderer : OffsetDrawingShapeRenderer, IDiagonalStripeShapeRenderer
{
    public const string LocalName = "diagStripe";

    public DiagonalStripeShapeRenderer(IShape shape) : base(shape)
    {
    }

    public DiagonalStripeShapeRenderer(DiagonalStripeShapeRenderer other, CopyOptions copyOptions) : base(other, copyOptions)
    {
    }

    public DiagonalStripeShapeRenderer(XElement xelement, IXContext context) : base(xelement, context)
    {
    }

    protected override XName XName => LocalName;

    /// <summary>
    /// Half the height by default; at the cap of 1 the band fills the whole top-left triangle.
    /// </summary>
    protected override float DefaultOffset => 0.5f;

    protected override float GetMaximumRelativeOffset(RectangleF bounds)
    {
        return 1;
    }

    protected override float GetRelativeDimension(RectangleF bounds)
    {
        // Signed height, which GetFlippedRelativeDimension returns unchanged, so the offset
        // follows the vertical drawing direction.
        return bounds.Height;
    }

    protected override float GetFlippedRelativeDimension(float relativeDimension, RectangleF bounds)
    {
        var result = relativeDimension;
        return result;
    }

    protected override PointF GetOffsetCore(RectangleF bounds)
    {
        var r = bounds;
        // The handle sits on the left edge, the offset above Bottom.
        return new PointF(r.Left, r.Bottom - GetOffsetInPixels(bounds));
    }

    protected override float GetOffsetFromHandlePos(RectangleF r, PointF p)
    {
        // Inverse of GetOffsetCore: a height of 60 and a handle 15 pixels above Bottom give 0.25.
        return (r.Bottom - p.Y) / GetRelativeDimension(r);
    }

    public override void AddToPath(GraphicsPath path, RectangleF bounds)
    {
        // Geometry uses normalized bounds; the 60×60 default at 0.5 gives
        // (30,0),(0,30),(0,60),(60,0).
        var n = bounds.NormalizeRectangle();
        var relativeoffset = GetOffset(n);
        var offsetinpixels = n.Height * relativeoffset;
        var offsetinpixelsx = n.Width * relativeoffset;
        path.AddPolygon([
            new PointF(n.Right - offsetinpixelsx, n.Top),
            new PointF(n.Left, n.Bottom - offsetinpixels),
            new PointF(n.Left, n.Bottom),
            new PointF(n.Right, n.Top)
        ]);
        Warp(path, bounds, n);
    }

    public override void OnPaintAppearance(PaintLayerEventArgs e)
    {
        // Painting uses normalized bounds, and TransformPath afterwards gets the original ones.
        var path = new GraphicsPath();
        AddToPath(path, e.Bounds);
        var n = e.Bounds.NormalizeRectangle();
        FillAndOutlinePath(e, path, n);
        TransformPath(path, e.Bounds);
        SetPath(path);
    }

    #region Serialization

    #region Serializable

    private DiagonalStripeShapeRenderer(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    #endregion

    #endregion
}
