/*
 * Builds and paints a parallelogram whose top and bottom edges are shifted in opposite directions
 * by an offset kept by the base renderer. The outline is laid out on the normalized rectangle and
 * then warped back onto the original, possibly flipped, bounds. The handle helpers convert between
 * that offset and a handle point on the top edge.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Utility;
using Serilog;
using System.Xml.Linq;

namespace Zaldaren.Design.Shapes.Simple.Basic;

[Serializable()]
public sealed class ParallelogramShapeRenderer : OffsetDrawingShapeRenderer 
{
    public const string LocalName = "parallelogram";

    protected override XName XName
    {
        get { return LocalName; } // keep informal formatting of tag name
    }

    #region Constructors

    public ParallelogramShapeRenderer(IShape shape) : base(shape)
    { }

    public ParallelogramShapeRenderer(ParallelogramShapeRenderer other, 
        CopyOptions copyOptions) : base(other, copyOptions)
    { }

    public ParallelogramShapeRenderer(XElement xelement, 
        IXContext context) : base(xelement, context)
    {  }

    #endregion

    #region Coordinates

    /// <summary>
    /// Caps the relative offset by the aspect ratio of the normalized bounds: 200 by 50 gives 4,
    /// while bounds taller than wide give 1.
    /// </summary>
    protected override float GetMaximumRelativeOffset(RectangleF bounds)
    {
        RectangleF r = ImagingHelper.NormalizeRectangle(bounds);
        return r.Width > r.Height ? r.Width/r.Height : 1;
    }

    protected override float GetFlippedRelativeDimension(float relativeDimension, RectangleF bounds)
    {
        float value = relativeDimension;
        // A negative width means the shape is mirrored horizontally, so the dimension changes sign
        // and the handle moves the other way.
        if (bounds.Width < 0)
        {
            value = value * -1;
        }
        return value;
    }

    protected override PointF GetOffsetCore(RectangleF bounds)
    {
        RectangleF r = bounds;
        // Uses the raw bounds, so the handle sits on the top edge at the left plus the offset in
        // pixels.
        return new PointF(r.Left + GetOffsetInPixels(r), r.Top);
    }

    protected override float GetOffsetFromHandlePos(RectangleF r, PointF p)
    {
        // Inverse of GetOffsetCore: with left 10, handle x 40 and a relative dimension of 60, the
        // stored offset becomes 0.5.
        return (p.X - r.Left)/GetRelativeDimension(r);
    }

    #endregion

    #region IShape

    public override void AddToPath(GraphicsPath path, RectangleF bounds)
    {
        RectangleF r = ImagingHelper.NormalizeRectangle(bounds);
            
        float offset = GetOffsetInPixels(r);

        path.AddPolygon(new PointF[]
        {
            new PointF(r.Left + offset, r.Top),
            new PointF(r.Left, r.Bottom),
            new PointF(r.Right - offset, r.Bottom),
            new PointF(r.Right, r.Top)
        });

        // Only flipped bounds differ from their normalized form; the warp maps the normalized
        // rectangle onto the original corners, which mirrors the outline.
        if (!bounds.Equals(r))
            path.WarpPath(new PointF[] {
                new PointF(bounds.Left, bounds.Top),
                new PointF(bounds.Right, bounds.Top),
                new PointF(bounds.Left, bounds.Bottom)}, r
            );
    }

    public override void OnPaintAppearance(PaintLayerEventArgs e)
    {
        GraphicsPath path = new GraphicsPath();
        AddToPath(path, e.Bounds);

        RectangleF r = ImagingHelper.NormalizeRectangle(e.Bounds);
        FillAndOutlinePath(e, path, r);

        TransformPath(path, e.Bounds);

        SetPath(path);
    }

    #endregion

    #region Serialization
    private ParallelogramShapeRenderer(SerializationInfo info, StreamingContext context) : base(info, context)
    { }
    #endregion
}
