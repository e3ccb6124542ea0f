/*
 * Draws a rectangle whose outline grows a pointed tail toward a vertex point. AddToPath sorts the
 * vertex into one of eight quadrants around the bounds and splices a triangular tail into the edge
 * that faces it. When the tail is hidden or the vertex lies inside the bounds, it adds a plain
 * rectangle instead. OnPaintAppearance builds that path for the paint bounds, fills and outlines
 * it, then transforms and stores it. SetHandlePos snaps a dragged handle onto nearby edges before
 * the base class applies it.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml.Linq;

using Zaldaren.Drawing.Imaging;
using Zaldaren.Runtime.Serialization;

using static Zaldaren.Drawing.Imaging.ImagingHelper;

namespace Zaldaren.Design.Shapes.Simple.Callouts;

/// <summary>
/// A callout shape that renders a rectangle with a pointed tail 
/// </summary>
[Serializable]
public class RectangularCalloutShapeRenderer : CalloutBaseShapeRenderer
{
    protected override XName XName => LocalName;

    /// <summary>
    /// Hides the base LocalName, and XName returns it, so this is the element name this renderer is
    /// known by.
    /// </summary>
    public new const string LocalName = "rectCallout";

    /// <summary>
    /// Recomputed on each read from the current Bounds, so it follows the vertex as it moves.
    /// </summary>
    public Quadrant Quadrant => GetQuadrant(Bounds);

    public Quadrant GetQuadrant(RectangleF bounds)
    {
        var r = bounds;

        // GetVertex gives the vertex as fractions of the bounds, which the next line scales to
        // absolute coordinates: bounds (10,20,100,50) with fraction (0.5,-0.2) gives (60,10).
        var v = GetVertex(r);
        v = new PointF(r.Left + (r.Width * v.X), r.Top + (r.Height * v.Y));

        return ImagingHelper.GetQuadrant(bounds, v);
    }

    /// <summary>
    /// Moves each coordinate within 3 units of an edge of the normalized rectangle exactly onto
    /// that edge. If a side is 3 units or shorter, a point already snapped to the left or top edge
    /// is snapped again to the right or bottom edge.
    /// </summary>
    protected override void SetHandlePos(RectangleF r, PointF p)
    {
        var u = r.NormalizeRectangle();

        if (Math.Abs(p.X - u.Left) <= 3f)
        {
            p.X = u.Left;
        }

        if (Math.Abs(p.X - u.Right) <= 3f)
        {
            p.X = u.Right;
        }

        if (Math.Abs(p.Y - u.Top) <= 3f)
        {
            p.Y = u.Top;
        }

        if (Math.Abs(p.Y - u.Bottom) <= 3f)
        {
            p.Y = u.Bottom;
        }

        base.SetHandlePos(r, p);
    }

    public override void AddToPath(GraphicsPath path, RectangleF bounds)
    {
        var q = GetQuadrant(bounds);

        var v = GetVertexCore(bounds); // this is absolute position

        // With the tail hidden, or the tip inside the normalized bounds, there is nothing to point
        // to, so only the rectangle is added.
        var vertexInBounds = ShowVertex == false || bounds.NormalizeRectangle().Contains(v) == true;

        if (vertexInBounds == true)
        {
            path.AddRectangle(bounds.NormalizeRectangle());
            return;
        }

        var r = bounds.NormalizeRectangle();

        // Each case puts the tip between two base points on the edge facing it. The base is a
        // quarter of that side, capped by the tip's distance from the edge, and one end of it is
        // clamped to the tip's coordinate within the edge. Example NNW: r=(0,0,100,50), v=(10,-20)
        // gives w=min(25,20)=20, left=10, right=30.
        switch (q)
        {
            case Quadrant.NNW:
                {
                    var w = Math.Min(r.Width / 4f, r.Top - v.Y);
                    var left = Math.Max(r.Left, v.X);
                    var right = left + w;

                    path.AddPolygon([new(r.Left, r.Top), new(r.Left, r.Bottom), new(r.Right, r.Bottom), new(r.Right, r.Top), new (right, r.Top), v, new(left, r.Top)]);
                    break;
                }

            case Quadrant.WSW:
                {
                    var h = Math.Min(r.Height / 4f, r.Left - v.X);
                    // The first base end is the tip's height clamped between Top and Bottom minus
                    // the base, and the second lies the base further down, so the whole base stays
                    // on the left edge.
                    var bottom = Math.Min(Math.Max(r.Top, v.Y), r.Bottom - h);
                    var top = bottom + h;

                    path.AddPolygon([new(r.Left, r.Top), new(r.Left, bottom), v, new(r.Left, top), new(r.Left, r.Bottom), new(r.Right, r.Bottom), new(r.Right, r.Top)]);
                    break;
                }

            case Quadrant.WNW:
                {
                    var h = Math.Min(r.Height / 4f, r.Left - v.X);
                    // Here the base is anchored at the tip's height, kept between the top plus
                    // the base and the bottom, and grows upward.
                    var top = Math.Max(Math.Min(r.Bottom, v.Y), r.Top + h);
                    var bottom = top - h;

                    path.AddPolygon([new(r.Left, r.Top), new(r.Left, bottom), v, new(r.Left, top), new(r.Left, r.Bottom), new(r.Right, r.Bottom), new(r.Right, r.Top)]);
                    break;
                }

            case Quadrant.SSW:
                {
                    var w = Math.Min(r.Width / 4f, v.Y - r.Bottom);
                    var left = Math.Max(r.Left, v.X);
                    var right = left + w;

                    path.AddPolygon([new(r.Left, r.Top), new(r.Left, r.Bottom), new(left, r.Bottom), v, new(right, r.Bottom), new(r.Right, r.Bottom), new(r.Right, r.Top)]);
                    break;
                }

            case Quadrant.SSE:
                {
                    var w = Math.Min(r.Width / 4f, v.Y - r.Bottom);
                    var right = Math.Min(r.Right, v.X);
                    var left = right - w;

                    path.AddPolygon([new(r.Left, r.Top), new(r.Left, r.Bottom), new(left, r.Bottom), v, new(right, r.Bottom), new(r.Right, r.Bottom), new(r.Right, r.Top)]);
                    break;
                }

            case Quadrant.ESE:
                {
                    var h = Math.Min(r.Height / 4f, v.X - r.Right);
                    var bottom = Math.Min(r.Bottom, v.Y);
                    var top = bottom - h;

                    path.AddPolygon([new(r.Left, r.Top), new(r.Left, r.Bottom), new(r.Right, r.Bottom), new(r.Right, bottom), v, new(r.Right, top), new(r.Right, r.Top)]);
                    break;
                }

            case Quadrant.ENE:
                {
                    var h = Math.Min(r.Height / 4f, v.X - r.Right);
                    var top = Math.Max(r.Top, v.Y);
                    var bottom = top + h;

                    path.AddPolygon([new(r.Left, r.Top), new(r.Left, r.Bottom), new(r.Right, r.Bottom), new(r.Right, bottom), v, new(r.Right, top), new(r.Right, r.Top)]);
                    break;
                }

            case Quadrant.NNE:
                {
                    var w = Math.Min(r.Width / 4f, r.Top - v.Y);
                    var right = Math.Min(r.Right, v.X);
                    var left = right - w;

                    path.AddPolygon([new(r.Left, r.Top), new(r.Left, r.Bottom), new(r.Right, r.Bottom), new(r.Right, r.Top), new(right, r.Top), v, new(left, r.Top)]);
                    break;
                }
        }
    }

    public override void OnPaintAppearance(PaintLayerEventArgs e)
    {
        // The path is filled and outlined before TransformPath runs, so painting uses the outline
        // in bounds space and SetPath gets the path after TransformPath.
        var path = new GraphicsPath();

        AddToPath(path, e.Bounds);
        FillAndOutlinePath(e, path);

        TransformPath(path, e.Bounds);
        SetPath(path);
    }

    #region Constructors

    public RectangularCalloutShapeRenderer(IShape shape) : base(shape) { }

    public RectangularCalloutShapeRenderer(RectangularCalloutShapeRenderer other, CopyOptions copyOptions)
        : base(other, copyOptions)
    { }

    /// <summary>
    /// The XML and serialization constructors add no state of their own and pass straight to the
    /// base.
    /// </summary>
    public RectangularCalloutShapeRenderer(XElement xelement, IXContext context) : base(xelement, context)
    {
    }

    protected RectangularCalloutShapeRenderer(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
    {
    }

    #endregion Constructors
}
