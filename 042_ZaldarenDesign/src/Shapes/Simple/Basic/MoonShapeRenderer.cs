/*
 * Draws a crescent for the "moon" element from two left half-ellipses that share their top and
 * bottom ends. One offset handle sets how far the inner curve sits from the outer one, as a
 * fraction of the width. The fraction is 0.5 by default and at most 0.9.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Runtime.Serialization;
using System;

namespace Zaldaren.Design.Shapes.Simple.Basic;

[Serializable]
public sealed class MoonShapeRenderer : OffsetDrawingShapeRenderer
{
    public const string LocalName = "moon";

    protected override XName XName => LocalName;

    public MoonShapeRenderer(IShape shape) : base(shape)
    {
    }

    public MoonShapeRenderer(MoonShapeRenderer other, CopyOptions copyOptions) : base(other, copyOptions)
    {
    }

    public MoonShapeRenderer(XElement xelement, IXContext context) : base(xelement, context)
    {
    }

    private MoonShapeRenderer(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    protected override float DefaultOffset => 0.5f;

    protected override float GetMaximumRelativeOffset(RectangleF bounds)
    {
        return 0.9f;
    }


    protected override float GetRelativeDimension(RectangleF bounds)
    {
        return bounds.Width;
    }

    protected override float GetFlippedRelativeDimension(float relativeDimension, RectangleF bounds)
    {
        return relativeDimension;
    }


    /// <summary>
    /// The handle sits offset pixels right of the left edge, halfway down.
    /// </summary>
    protected override PointF GetOffsetCore(RectangleF bounds)
    {
        var r = bounds;

        return new PointF(r.Left + GetOffsetInPixels(bounds), r.Top + r.Height / 2f);
    }


    /// <summary>
    /// This is the inverse of the handle placement: a p.X 40 px right of Left in a box 100 wide
    /// gives 0.4.
    /// </summary>
    protected override float GetOffsetFromHandlePos(RectangleF r, PointF p)
    {
        return (p.X - r.Left) / GetRelativeDimension(r);
    }


    public override void AddToPath(GraphicsPath path, RectangleF bounds)
    {
        var r = bounds.NormalizeRectangle();

        float inflate = GetOffsetInPixels(r);

        // With a zero or NaN offset no arcs are added, so the path holds no crescent.
        if (inflate != 0 && !float.IsNaN(inflate))
        {
            // An ellipse twice as wide as r, started at 90 degrees with a 180 degree sweep, traces
            // its left half from the bottom centre of r round the left edge to the top centre.
            // Reverse then makes it run from top to bottom.
            path.AddArc(r.Left, r.Top, r.Width * 2, r.Height, 90f, 180f);
            path.Reverse();
            // The inner ellipse keeps the same centre x, Left + Width, so its half begins at the
            // bottom point where the reversed outer arc ends. Its leftmost point lies inflate
            // pixels in from the left edge.
            path.AddArc(r.Left + inflate, r.Top, (r.Width - inflate) * 2, r.Height, 90f, 180f);
        }

        path.CloseAllFigures();
        Warp(path, bounds, r);
    }


    public override void OnPaintAppearance(PaintLayerEventArgs e)
    {
        var path = new GraphicsPath();
        AddToPath(path, e.Bounds);

        var r = e.Bounds.NormalizeRectangle();
        FillAndOutlinePath(e, path, r);
        TransformPath(path, e.Bounds);
        SetPath(path);
    }
}
