/*
 * Draws line callouts made of a rectangle and a two-segment leader from an anchor point through a
 * middle point to the vertex, with an optional border and accent bar. OnPaintAppearance builds a
 * GraphicsPath for display, and GetVectorData writes the same shape into vector data. Both depend
 * on the Border and AccentBar flags that the sealed variants override. Here the accent-bar generic
 * base sets AccentBar itself, so its sealed subclasses inherit it.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.Callouts;
using Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Callouts;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Utility;

namespace Zaldaren.Design.DataModel.Renderers.Shapes.Simple.Callouts;

[Serializable]
public sealed class LineCallout2ShapeRenderer :
    LineCallout2ShapeRenderer<LineCallout2ShapeRendererModel>
{
    //
    // Constructors and Initialization
    //

    #region constructors and initialization

    internal LineCallout2ShapeRenderer(IShape shape, LineCallout2ShapeRendererModel model)
        : base(shape, model)
    {
    }

    private LineCallout2ShapeRenderer(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    #endregion
}

[Serializable]
public abstract class LineCallout2ShapeRenderer<TModel> :
    LineCalloutBaseShapeRenderer<TModel>,
    ILineCallout2ShapeRenderer
    where TModel : LineCallout2ShapeRendererModel, new()
{
    #region constructors and initialization

    protected LineCallout2ShapeRenderer(IShape shape, TModel model)
        : base(shape, model)
    {
    }

    protected LineCallout2ShapeRenderer(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    #endregion


    public override void OnPaintAppearance(PaintLayerEventArgs e)
    {
        var p = new GraphicsPath();
        var boundsF = e.Bounds;
        // Vertex, anchor (index 0) and middle point (index 1) are all read from the bounds before
        // normalization.
        var vertex = GetVertexCore(boundsF);
        var point = GetPointCore(0, boundsF);
        var point2 = GetPointCore(1, boundsF);


        boundsF = ImagingHelper.NormalizeRectangle(boundsF);

        // The fill is unconditional, while the rectangle outline depends on Border.
        p.AddRectangle(boundsF);
        FillPath(e, p);
        if (Border)
        {
            OutlinePath(e, p);
        }

        using (var gp = new GraphicsPath())
        {
            if (AccentBar)
            {
                // The bar runs top to bottom at the anchor's x and returns to the top. The leader
                // added next in the same figure is therefore joined from the bar's top to the
                // anchor by a vertical segment at the anchor's x.
                var accentBarPoint0 = new PointF(point.X, boundsF.Top);
                var accentBarPoint1 = new PointF(point.X, boundsF.Bottom);
                gp.AddLines(
                [
                    accentBarPoint0,
                    accentBarPoint1,
                    accentBarPoint0
                ]);
            }

            // The leader goes out through the middle point to the vertex and retraces back to the
            // anchor. For an anchor at (10, 10), a middle point at (10, 60) and a vertex at (80,
            // 90), the figure visits those three points, then (10, 60) and (10, 10) again.
            gp.AddLines(
            [
                point,
                point2,
                vertex,
                point2,
                point
            ]);
            // These lines are only outlined, and appending with connect set to false keeps them as
            // figures separate from the rectangle.
            OutlinePath(e, gp);
            p.AddPath(gp, false);
        }

        // The transform is applied after painting, so only the stored path is affected.
        TransformPath(p, e.Bounds);
        SetPath(p);
    }

    /// <summary>
    /// Export is skipped when the normalized width or height is within 0.00001 of zero; the raw
    /// bounds are passed on so the points are read before normalizing.
    /// </summary>
    protected override void GetVectorData(VectorDataArgs e)
    {
        var v = e.VectorData;
        var bounds = ImagingHelper.NormalizeRectangle(e.Bounds);

        if (!FloatingPointHelper.Equal(bounds.Width, 0d, .00001) &&
            !FloatingPointHelper.Equal(bounds.Height, 0d, .00001))
        {
            AddToVectorData(v, e.Bounds);
        }
    }

    private void AddToVectorData(bwVectorData v, RectangleF bounds)
    {
        var r = bounds;
        var vertex = GetVertexCore(r);
        var point = GetPointCore(0, r);
        var point2 = GetPointCore(1, r);

        r = ImagingHelper.NormalizeRectangle(r);

        // The line style is cleared only when Border is false and restored after EndFill, which
        // confines the change to the rectangle.
        if (!Border)
        {
            v.ClearLineStyle();
        }

        v.DrawRectangle(r, null);
        v.EndPath();
        v.EndFill();

        if (!Border)
        {
            v.SetLineStyle();
        }

        // In the exported form the bar is a single top-to-bottom line, without the return to the
        // top used when painting.
        if (AccentBar)
        {
            var accentBarPoint0 = new PointF(point.X, r.Top);
            var accentBarPoint1 = new PointF(point.X, r.Bottom);
            v.DrawLines(
            [
                accentBarPoint0,
                accentBarPoint1
            ]
            );
        }

        // The exported leader is an open polyline through the anchor, middle point and vertex,
        // with no retrace.
        v.EndPath();
        v.DrawLines(
        [
            point,
            point2,
            vertex
        ]);
    }
}

/// <summary>
/// Turns the border off; the accent bar flag keeps its inherited value.
/// </summary>
[Serializable]
public sealed class LineCallout2NoBorderShapeRenderer :
    LineCallout2ShapeRenderer<LineCallout2NoBorderShapeRendererModel>
{
    protected internal override bool Border => false;

    //
    // Constructors and Initialization
    //

    #region constructors and initialization

    internal LineCallout2NoBorderShapeRenderer(IShape shape, LineCallout2NoBorderShapeRendererModel model)
        : base(shape, model)
    {
    }

    private LineCallout2NoBorderShapeRenderer(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    #endregion
}

/// <summary>
/// Border is inherited, and the accent bar comes from the generic base below.
/// </summary>
[Serializable]
public sealed class LineCallout2BorderAndAccentBarShapeRenderer :
    LineCallout2BorderAndAccentBarShapeRenderer<LineCallout2BorderAndAccentBarShapeRendererModel>
{
    //
    // Constructors and Initialization
    //

    #region constructors and initialization

    internal LineCallout2BorderAndAccentBarShapeRenderer(IShape shape, LineCallout2BorderAndAccentBarShapeRendererModel model)
        : base(shape, model)
    {
    }

    private LineCallout2BorderAndAccentBarShapeRenderer(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    #endregion
}

[Serializable]
public abstract class LineCallout2BorderAndAccentBarShapeRenderer<TModel> :
    LineCallout2ShapeRenderer<TModel>
    where TModel : LineCallout2BorderAndAccentBarShapeRendererModel, new()
{
    #region constructors and initialization

    protected LineCallout2BorderAndAccentBarShapeRenderer(IShape shape, TModel model)
        : base(shape, model)
    {
    }

    protected LineCallout2BorderAndAccentBarShapeRenderer(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    #endregion

    /// <summary>
    /// Because it is set here rather than in each sealed subclass, every renderer derived from this
    /// base draws the accent bar unless it overrides the flag again.
    /// </summary>
    protected internal override bool AccentBar => true;
}

[Serializable]
public sealed class LineCallout2AccentBarShapeRenderer :
    LineCallout2BorderAndAccentBarShapeRenderer<LineCallout2AccentBarShapeRendererModel>
{
    /// <summary>
    /// Only the border needs overriding, since the generic base already turns the accent bar on.
    /// </summary>
    protected internal override bool Border => false;

    //
    // Constructors and Initialization
    //

    #region constructors and initialization

    internal LineCallout2AccentBarShapeRenderer(IShape shape, LineCallout2AccentBarShapeRendererModel model)
        : base(shape, model)
    {
    }

    private LineCallout2AccentBarShapeRenderer(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    #endregion
}
