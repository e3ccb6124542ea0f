/*
 * Draws a rectangle callout with a triangular pointer spliced into one edge and drawn toward the
 * vertex. The sealed class binds the generic renderer to its model. GetQuadrant converts the
 * vertex to absolute coordinates and classifies it into one of eight compass sectors around the
 * bounds. AddToPath picks the edge and the side of the pointer from that sector. SetHandlePos
 * snaps handle drags that fall within 3 units of the rectangle's edges onto those edges before the
 * base class applies them.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Callouts;
using Zaldaren.Design.Shapes.Simple.Callouts;
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design.DataModel.Renderers.Shapes.Simple.Callouts;

[Serializable]
public sealed class RectangularCalloutShapeRenderer : RectangularCalloutShapeRenderer<Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Callouts.RectangularCalloutShapeRendererModel>
{
    internal RectangularCalloutShapeRenderer(IShape shape, Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Callouts.RectangularCalloutShapeRendererModel model) : base(shape, model)
    {
    }

    private RectangularCalloutShapeRenderer(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
}

[Serializable]
public abstract class RectangularCalloutShapeRenderer<TModel> : CalloutBaseShapeRenderer<TModel>
    where TModel : RectangularCalloutShapeRendererModel, new()
{
    protected RectangularCalloutShapeRenderer(IShape shape, TModel model) : base(shape, model)
    {
    }

    protected RectangularCalloutShapeRenderer(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    /// <summary>
    /// Classifies the vertex against the shape's current Bounds.
    /// </summary>
    public Quadrant Quadrant => GetQuadrant(Bounds);

    public Quadrant GetQuadrant(RectangleF bounds)
    {
        var r = bounds;
        // GetVertex gives fractions of the bounds, which the next line scales to absolute
        // coordinates as GetPointCore does for leader points.
        PointF vp = GetVertex(r);
        vp = new PointF(r.Left + (r.Width * vp.X), r.Top + (r.Height * vp.Y));
        return ImagingHelper.GetQuadrant(bounds, vp);
    }

    protected override void SetHandlePos(RectangleF r, PointF p)
    {
        var normalized = ImagingHelper.NormalizeRectangle(r);

        // Each axis is snapped independently; on a rectangle narrower than 6, both tests can
        // match, and the later Right or Bottom snap wins.
        if (Math.Abs(p.X - normalized.Left) <= 3)
        {
            p.X = normalized.Left;
        }
        if (Math.Abs(p.X - normalized.Right) <= 3)
        {
            p.X = normalized.Right;
        }
        if (Math.Abs(p.Y - normalized.Top) <= 3)
        {
            p.Y = normalized.Top;
        }
        if (Math.Abs(p.Y - normalized.Bottom) <= 3)
        {
            p.Y = normalized.Bottom;
        }

        base.SetHandlePos(r, p);
    }

    public override void AddToPath(GraphicsPath path, RectangleF bounds)
    {
        Quadrant quadrant = GetQuadrant(bounds);
        PointF vp = GetVertexCore(bounds);
        RectangleF r = ImagingHelper.NormalizeRectangle(bounds);
        // A hidden vertex, or one inside the rectangle, gives a plain rectangle with no pointer.
        if (!ShowVertex || r.Contains(vp))
        {
            path.AddRectangle(r);
            return;
        }

        // Only the eight listed sectors add geometry; any other Quadrant value leaves the path
        // empty.
        switch (quadrant)
        {
            case Quadrant.NNW:
                {
                    // The pointer base is the smaller of a quarter of the width and the vertex's
                    // height above the top. Example: r = (0, 0, 100, 60) and vp = (20, -10) give l
                    // = 10, x1 = 20 and x0 = 30. The polygon walks the corners, then goes back
                    // along the top edge through x0, vp, x1.
                    var l = Math.Min(r.Width / 4, r.Top - vp.Y);
                    var x1 = Math.Max(r.Left, vp.X);
                    var x0 = x1 + l;
                    path.AddPolygon(new[]
                    {
                            new PointF(r.Left, r.Top),
                            new PointF(r.Left, r.Bottom),
                            new PointF(r.Right, r.Bottom),
                            new PointF(r.Right, r.Top),
                            new PointF(x0, r.Top),
                            vp,
                            new PointF(x1, r.Top)
                        });
                    break;
                }
            case Quadrant.WNW:
                {
                    // Mirror of the top case on the left edge: the base starts at the vertex's Y,
                    // clamped to Top, and extends l downward.
                    var l = Math.Min(r.Height / 4, r.Left - vp.X);
                    var y1 = Math.Max(r.Top, vp.Y);
                    var y0 = y1 + l;
                    path.AddPolygon(new[]
                    {
                            new PointF(r.Left, r.Top),
                            new PointF(r.Left, y1),
                            vp,
                            new PointF(r.Left, y0),
                            new PointF(r.Left, r.Bottom),
                            new PointF(r.Right, r.Bottom),
                            new PointF(r.Right, r.Top)
                        });
                    break;
                }
            case Quadrant.WSW:
                {
                    var l = Math.Min(r.Height / 4, r.Left - vp.X);
                    // The base ends at the vertex's Y, clamped to Bottom, and extends l upward,
                    // keeping the pointer near the lower corner.
                    var y1 = Math.Min(r.Bottom, vp.Y);
                    var y0 = y1 - l;
                    path.AddPolygon(new[]
                    {
                            new PointF(r.Left, r.Top),
                            new PointF(r.Left, y0),
                            vp,
                            new PointF(r.Left, y1),
                            new PointF(r.Left, r.Bottom),
                            new PointF(r.Right, r.Bottom),
                            new PointF(r.Right, r.Top)
                        });
                    break;
                }
            case Quadrant.SSW:
                {
                    // On the bottom edge, the base starts at the vertex's X, clamped to Left, and
                    // extends l rightward; l is limited by the vertex's depth below Bottom.
                    var l = Math.Min(r.Width / 4, vp.Y - r.Bottom);
                    var x1 = Math.Max(r.Left, vp.X);
                    var x0 = x1 + l;
                    path.AddPolygon(new[]
                    {
                            new PointF(r.Left, r.Top),
                            new PointF(r.Left, r.Bottom),
                            new PointF(x1, r.Bottom),
                            vp,
                            new PointF(x0, r.Bottom),
                            new PointF(r.Right, r.Bottom),
                            new PointF(r.Right, r.Top)
                        });
                    break;
                }
            case Quadrant.SSE:
                {
                    var l = Math.Min(r.Width / 4, vp.Y - r.Bottom);
                    // Measured from the right: x1 is clamped to Right and the base extends l
                    // leftward.
                    var x1 = Math.Min(r.Right, vp.X);
                    var x0 = x1 - l;
                    path.AddPolygon(new[]
                    {
                            new PointF(r.Left, r.Top),
                            new PointF(r.Left, r.Bottom),
                            new PointF(x0, r.Bottom),
                            vp,
                            new PointF(x1, r.Bottom),
                            new PointF(r.Right, r.Bottom),
                            new PointF(r.Right, r.Top)
                        });
                    break;
                }
            case Quadrant.ESE:
                {
                    // On the right edge, the base ends at the vertex's Y, clamped to Bottom; the
                    // polygon inserts the pointer while walking from the bottom-right corner
                    // upward.
                    var l = Math.Min(r.Height / 4, vp.X - r.Right);
                    var y1 = Math.Min(r.Bottom, vp.Y);
                    var y0 = y1 - l;
                    path.AddPolygon(new[]
                    {
                            new PointF(r.Left, r.Top),
                            new PointF(r.Left, r.Bottom),
                            new PointF(r.Right, r.Bottom),
                            new PointF(r.Right, y1),
                            vp,
                            new PointF(r.Right, y0),
                            new PointF(r.Right, r.Top)
                        });
                    break;
                }
            case Quadrant.ENE:
                {
                    // The base starts at the vertex's Y, clamped to Top, and extends l downward on
                    // the right edge.
                    var l = Math.Min(r.Height / 4, vp.X - r.Right);
                    var y1 = Math.Max(r.Top, vp.Y);
                    var y0 = y1 + l;
                    path.AddPolygon(new[]
                    {
                            new PointF(r.Left, r.Top),
                            new PointF(r.Left, r.Bottom),
                            new PointF(r.Right, r.Bottom),
                            new PointF(r.Right, y0),
                            vp,
                            new PointF(r.Right, y1),
                            new PointF(r.Right, r.Top)
                        });
                    break;
                }
            case Quadrant.NNE:
                {
                    // Top edge measured from the right: x1 is clamped to Right and x0 lies l to
                    // its left, matching the order walked from the top-right corner.
                    var l = Math.Min(r.Width / 4, r.Top - vp.Y);
                    var x1 = Math.Min(r.Right, vp.X);
                    var x0 = x1 - l;
                    path.AddPolygon(new[]
                    {
                            new PointF(r.Left, r.Top),
                            new PointF(r.Left, r.Bottom),
                            new PointF(r.Right, r.Bottom),
                            new PointF(r.Right, r.Top),
                            new PointF(x1, r.Top),
                            vp,
                            new PointF(x0, r.Top)
                        });
                    break;
                }
        }
    }

    public override void OnPaintAppearance(PaintLayerEventArgs e)
    {
        var path = new GraphicsPath();
        AddToPath(path, e.Bounds);
        // Unlike the oval renderer, this fills and transforms without checking for an empty path.
        FillAndOutlinePath(e, path);
        TransformPath(path, e.Bounds);
        SetPath(path);
    }
}
