/*
 * Shared model for legacy callouts: drawing shapes whose renderer carries a tail vertex that can
 * lie outside the shape's box. The bounds this shape reports are widened to take in that vertex.
 * BoundingRectangle adds the renderer's handle points, and GetBoundsFromVectorData adds the
 * renderer's outline path. The copy, XML and binary constructors only pass through to
 * DrawingShape, so the vertex state is held by the renderer.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Undo;

namespace Zaldaren.Design.Shapes.Simple.Callouts;

[Serializable]
public abstract class LegacyCalloutBaseShape : DrawingShape
{
    public abstract override ShapeRendererType ShapeRendererType { get; }

    public override Size DefaultSize => new(97, 65);

    public override string PluralTriggerDescription => Properties.Resources.TheCallouts;

    public override RectangleF BoundingRectangle
    {
        get
        {
            var result = base.BoundingRectangle;
            // A renderer without the legacy interface has no vertex, so the base rectangle stands.
            if (Renderer is not ILegacyCalloutBaseShapeRenderer legacyRenderer)
                return result;

            // Handle points are computed for a box at the origin with the shape's size, and each
            // one is unioned as a 1x1 cell. At 97x65 with the default vertex the handle is (29,
            // 73), so the bottom edge moves down to 74.
            return legacyRenderer.GetHandlePoints(new RectangleF(0, 0, Location.Width, Location.Height))
                .Aggregate(result, (current, vertexPoint) => RectangleF.Union(current, new RectangleF(vertexPoint.X, vertexPoint.Y, 1, 1)));
        }
    }

    public override void Initialize(ISlideBase slide)
    {
        base.Initialize(slide);
        // This runs after base initialization, so the callout name replaces any name the base set.
        name = DefaultTypeName;
    }

    protected override string DefaultTypeName => Properties.Resources.Callout;

    #region Constructor(s)

    protected LegacyCalloutBaseShape()
    {
    }

    protected LegacyCalloutBaseShape(LegacyCalloutBaseShape other, CopyOptions copyOptions) : base(other, copyOptions)
    {
    }

    protected LegacyCalloutBaseShape(XElement xelement, Zaldaren.Runtime.Serialization.IXContext context)
        : base(xelement, context)
    {
    }

    #endregion

    public override QuickStyleType QuickStyleType => QuickStyleType.Callout;

    protected override Type LayerType => typeof(CalloutBaseShapeLayer);

    public override RectangleF GetBoundsFromVectorData(VectorDataArgs args)
    {
        using var path = new System.Drawing.Drawing2D.GraphicsPath();
        // The outline, tail included, can reach past args.Bounds, so its path bounds are unioned
        // with the base result.
        Renderer.AddToPath(path, args.Bounds);
        var pathBounds = path.GetBounds();

        return RectangleF.Union(base.GetBoundsFromVectorData(args)
            , pathBounds);
    }

    #region BinarySerialization

    #region Constructor(s)

    protected LegacyCalloutBaseShape(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    #endregion

    #endregion
}
