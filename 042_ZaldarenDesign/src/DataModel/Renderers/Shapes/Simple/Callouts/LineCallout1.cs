/*
 * Draws line callouts made of a rectangle and one leader segment from an anchor point to the
 * vertex, with an optional border and accent bar. The generic renderer produces the shape two
 * ways: OnPaintAppearance paints a GraphicsPath, and GetVectorData writes into vector data. Both
 * read the Border and AccentBar flags, which the sealed variants override. Vertex and anchor are
 * read from the bounds as given, while the rectangle uses the normalized bounds.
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

/// <summary>
/// This is the plain variant; it overrides neither flag, so the inherited Border and AccentBar
/// values apply.
/// </summary>
[Serializable]
public sealed class LineCallout1ShapeRenderer :
    LineCallout1ShapeRenderer<LineCallout1ShapeRendererModel>
{
    //
    // Constructors and Initialization
    //

    #region constructors and initialization

    internal LineCallout1ShapeRenderer(IShape shape, LineCallout1ShapeRendererModel model)
        : base(shape, model)
    {
    }

    private LineCallout1ShapeRenderer(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    #endregion
}

/// <summary>
/// Holds the shared painting and vector export for these callouts; the sealed classes differ only
/// in model type and flag overrides.
/// </summary>
[Serializable]
public abstract class LineCallout1ShapeRenderer<TModel> :
    LineCalloutBaseShapeRenderer<TModel>,
    ILineCallout1ShapeRenderer
    where TModel : LineCallout1ShapeRendererModel, new()
{
    #region constructors and initialization

    protected LineCallout1ShapeRenderer(IShape shape, TModel model)
        : base(shape, model)
    {
    }

    protected LineCallout1ShapeRenderer(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    #endregion


    public override void OnPaintAppearance(PaintLayerEventArgs e)
    {
        var p = new GraphicsPath();
        var boundsF = e.Bounds;
        // Vertex and anchor (point index 0) are taken before normalizing, so they are computed
        // against the bounds exactly as passed in.
        var vertex = GetVertexCore(boundsF);
        var point = GetPointCore(0, boundsF);

        boundsF = ImagingHelper.NormalizeRectangle(boundsF);

        // The rectangle is always filled; its outline is drawn only when Border is true.
        p.AddRectangle(boundsF);
        FillPath(e, p);
        if (Border)
        {
            OutlinePath(e, p);
        }

        // The lines go in a separate path so they are outlined but never filled. They are then
        // appended to p with connect set to false, so the stored path holds the whole callout as
        // separate figures.
        using (var gp = new GraphicsPath())
        {
            if (AccentBar)
            {
                // The accent bar is a vertical line at the anchor's x spanning the full height. It
                // ends back at the anchor, so the leader added next in the same figure starts with
                // a zero-length join.
                var accentBarPoint0 = new PointF(point.X, boundsF.Top);
                var accentBarPoint1 = new PointF(point.X, boundsF.Bottom);
                gp.AddLines(
                [
                    accentBarPoint0,
                    accentBarPoint1,
                    point
                ]);
            }

            // The leader runs out to the vertex and back to the anchor, so the figure ends where
            // it started.
            gp.AddLines(
            [
                point,
                vertex,
                point
            ]);
            OutlinePath(e, gp);
            p.AddPath(gp, false);
        }

        // Because the transform follows painting, SetPath stores the transformed path while the
        // screen shows the untransformed one.
        TransformPath(p, e.Bounds);
        SetPath(p);
    }

    /// <summary>
    /// Export is skipped when the normalized width or height is within 0.00001 of zero. The raw
    /// bounds are passed on because AddToVectorData reads vertex and anchor before it normalizes.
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

        r = ImagingHelper.NormalizeRectangle(r);

        // Without a border, the line style is cleared just around the rectangle and set again
        // before the accent bar and leader are emitted.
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

        // Unlike the painted path, the exported leader is a single anchor-to-vertex segment with
        // no return trip. The exported accent bar still ends at the anchor.
        if (AccentBar)
        {
            var accentBarPoint0 = new PointF(point.X, r.Top);
            var accentBarPoint1 = new PointF(point.X, r.Bottom);
            v.DrawLines(
            [
                accentBarPoint0,
                accentBarPoint1,
                point
            ]
            );
        }

        v.EndPath();
        v.DrawLines(
        [
            point,
            vertex
        ]);
    }
}

/// <summary>
/// Turns the rectangle border off; AccentBar is inherited unchanged.
/// </summary>
[Serializable]
public sealed class LineCallout1NoBorderShapeRenderer :
    LineCallout1ShapeRenderer<LineCallout1NoBorderShapeRendererModel>
{
    protected internal override bool Border => false;

    //
    // Constructors and Initialization
    //

    #region constructors and initialization

    internal LineCallout1NoBorderShapeRenderer(IShape shape, LineCallout1NoBorderShapeRendererModel model)
        : base(shape, model)
    {
    }

    private LineCallout1NoBorderShapeRenderer(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    #endregion
}

/// <summary>
/// The generic accent-bar base in this file does not override AccentBar, so this class and
/// LineCallout1AccentBarShapeRenderer each turn it on themselves; Border is inherited.
/// </summary>
[Serializable]
public sealed class LineCallout1BorderAndAccentBarShapeRenderer :
    LineCallout1BorderAndAccentBarShapeRenderer<LineCallout1BorderAndAccentBarShapeRendererModel>
{
    protected internal override bool AccentBar => true;

    //
    // Constructors and Initialization
    //

    #region constructors and initialization

    internal LineCallout1BorderAndAccentBarShapeRenderer(IShape shape, LineCallout1BorderAndAccentBarShapeRendererModel model)
        : base(shape, model)
    {
    }

    private LineCallout1BorderAndAccentBarShapeRenderer(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    #endregion
}

[Serializable]
public abstract class LineCallout1BorderAndAccentBarShapeRenderer<TModel> :
    LineCallout1ShapeRenderer<TModel>
    where TModel : LineCallout1BorderAndAccentBarShapeRendererModel, new()
{
    #region constructors and initialization

    protected LineCallout1BorderAndAccentBarShapeRenderer(IShape shape, TModel model)
        : base(shape, model)
    {
    }

    protected LineCallout1BorderAndAccentBarShapeRenderer(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    #endregion
}

/// <summary>
/// Border is off and the accent bar is on; both flags are overridden here because the generic base
/// sets neither.
/// </summary>
[Serializable]
public sealed class LineCallout1AccentBarShapeRenderer :
    LineCallout1BorderAndAccentBarShapeRenderer<LineCallout1AccentBarShapeRendererModel>
{
    protected internal override bool Border => false;

    protected internal override bool AccentBar => true;

    //
    // Constructors and Initialization
    //

    #region constructors and initialization

    internal LineCallout1AccentBarShapeRenderer(IShape shape, LineCallout1AccentBarShapeRendererModel model)
        : base(shape, model)
    {
    }

    private LineCallout1AccentBarShapeRenderer(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    #endregion
}
