/*
 * Builds the outline of a rectangular callout whose pointer is a triangular notch cut into one
 * side, and picks the side from where the vertex lies relative to the bounds. GetQuadrant turns
 * the vertex into absolute coordinates and classifies it as a Quadrant value. AddToPath switches
 * on that value and emits one closed polygon. OnPaintAppearance builds a new path through
 * AddToPath on each call, paints it, then transforms and stores it.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using Zaldaren.Design.Shapes.Simple.Callouts;
using Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Callouts;
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design.DataModel.Renderers.Shapes.Simple.Callouts;

[Serializable]
public abstract class LegacyRectangularCalloutShapeRenderer<TModel> : LegacyCalloutBaseShapeRenderer<TModel>
    where TModel : LegacyRectangularCalloutShapeRendererModel, new()
{
    protected LegacyRectangularCalloutShapeRenderer(IShape shape, TModel model)
        : base(shape, model)
    {
    }

    protected LegacyRectangularCalloutShapeRenderer(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    /// <summary>
    /// Uses the renderer's own Bounds; AddToPath passes its bounds argument to GetQuadrant directly
    /// instead.
    /// </summary>
    public Quadrant Quadrant => GetQuadrant(Bounds);

    /// <summary>
    /// GetVertex is treated as a position relative to the bounds and scaled into absolute
    /// coordinates before classification. For example, bounds at (10, 20) sized 100 by 50 with a
    /// relative vertex of (0.2, -0.5) give the absolute point (30, -5), which lies above the top
    /// edge.
    /// </summary>
    public Quadrant GetQuadrant(RectangleF bounds)
    {
        var r = bounds;
        var v = GetVertex(r);
        v = new PointF(r.Left + r.Width * v.X, r.Top + r.Height * v.Y);

        return ImagingHelper.GetQuadrant(bounds, v);
    }

    public override void AddToPath(GraphicsPath path, RectangleF bounds)
    {
        // The sector comes from GetVertex, but the tip drawn below comes from GetVertexCore, which
        // is placed into the polygon as an absolute point without any scaling.
        var q = GetQuadrant(bounds);

        var v = GetVertexCore(bounds);

        // These two factors fix where the notch base meets the chosen side, measured from the
        // corner nearest the sector. With a side of 100, the base runs from about 16.5 to about
        // 43.3 units along it.
        const float accentBarFactor = 0.16494845f;
        const float accentBarFactorMax = 0.4329897f;

        // Normalization happens after the vertex is read, so the vertex reflects the bounds as
        // given while the polygon corners use the normalized rectangle.
        var b = ImagingHelper.NormalizeRectangle(bounds);

        // Every case lists the corners in the same winding: top-left, bottom-left, bottom-right,
        // top-right. It inserts the notch into the edge being walked, with its two base points in
        // walking order, so the outline never crosses itself. A Quadrant value outside these eight
        // adds nothing to the path.
        switch (q)
        {
            // The notch lies on the top edge, which is walked right to left as the last part of
            // the outline; AddPolygon closes it back to the top-left corner.
            case Quadrant.NNW:
                path.AddPolygon(new[]
                {
                    new PointF(b.Left, b.Top),
                    new PointF(b.Left, b.Bottom),
                    new PointF(b.Right, b.Bottom),
                    new PointF(b.Right, b.Top),
                    new PointF(b.Left + b.Width * accentBarFactorMax, b.Top),
                    v,
                    new PointF(b.Left + b.Width * accentBarFactor, b.Top)
                });
                break;
            // The side sectors apply the same two factors along the height instead of the width.
            case Quadrant.WNW:
                path.AddPolygon(new[]
                {
                    new PointF(b.Left, b.Top),
                    new PointF(b.Left, b.Top + b.Height * accentBarFactor),
                    v,
                    new PointF(b.Left, b.Top + b.Height * accentBarFactorMax),
                    new PointF(b.Left, b.Bottom),
                    new PointF(b.Right, b.Bottom),
                    new PointF(b.Right, b.Top)
                });
                break;
            case Quadrant.WSW:
                path.AddPolygon(new[]
                {
                    new PointF(b.Left, b.Top),
                    new PointF(b.Left, b.Bottom - b.Height * accentBarFactorMax),
                    v,
                    new PointF(b.Left, b.Bottom - b.Height * accentBarFactor),
                    new PointF(b.Left, b.Bottom),
                    new PointF(b.Right, b.Bottom),
                    new PointF(b.Right, b.Top)
                });
                break;
            case Quadrant.SSW:
                path.AddPolygon(new[]
                {
                    new PointF(b.Left, b.Top),
                    new PointF(b.Left, b.Bottom),
                    new PointF(b.Left + b.Width * accentBarFactor, b.Bottom),
                    v,
                    new PointF(b.Left + b.Width * accentBarFactorMax, b.Bottom),
                    new PointF(b.Right, b.Bottom),
                    new PointF(b.Right, b.Top)
                });
                break;
            case Quadrant.SSE:
                path.AddPolygon(new[]
                {
                    new PointF(b.Left, b.Top),
                    new PointF(b.Left, b.Bottom),
                    new PointF(b.Right - b.Width * accentBarFactorMax, b.Bottom),
                    v,
                    new PointF(b.Right - b.Width * accentBarFactor, b.Bottom),
                    new PointF(b.Right, b.Bottom),
                    new PointF(b.Right, b.Top)
                });
                break;
            case Quadrant.ESE:
                path.AddPolygon(new[]
                {
                    new PointF(b.Left, b.Top),
                    new PointF(b.Left, b.Bottom),
                    new PointF(b.Right, b.Bottom),
                    new PointF(b.Right, b.Bottom - b.Height * accentBarFactor),
                    v,
                    new PointF(b.Right, b.Bottom - b.Height * accentBarFactorMax),
                    new PointF(b.Right, b.Top)
                });
                break;
            case Quadrant.ENE:
                path.AddPolygon(new[]
                {
                    new PointF(b.Left, b.Top),
                    new PointF(b.Left, b.Bottom),
                    new PointF(b.Right, b.Bottom),
                    new PointF(b.Right, b.Top + b.Height * accentBarFactorMax),
                    v,
                    new PointF(b.Right, b.Top + b.Height * accentBarFactor),
                    new PointF(b.Right, b.Top)
                });
                break;
            case Quadrant.NNE:
                path.AddPolygon(new[]
                {
                    new PointF(b.Left, b.Top),
                    new PointF(b.Left, b.Bottom),
                    new PointF(b.Right, b.Bottom),
                    new PointF(b.Right, b.Top),
                    new PointF(b.Right - b.Width * accentBarFactor, b.Top),
                    v,
                    new PointF(b.Right - b.Width * accentBarFactorMax, b.Top)
                });
                break;
        }
    }

    /// <summary>
    /// Fill and outline happen before TransformPath, so the untransformed path is painted and
    /// SetPath receives that same object after the transform.
    /// </summary>
    public override void OnPaintAppearance(PaintLayerEventArgs e)
    {
        var p = new GraphicsPath();
        AddToPath(p, e.Bounds);
        FillAndOutlinePath(e, p);
        TransformPath(p, e.Bounds);
        SetPath(p);
    }
}
