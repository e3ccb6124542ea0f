/*
 * Renders a diagonal band from the top-right corner to the bottom-left corner of the bounds. Its
 * inner edge runs parallel to that diagonal, at a position set by one relative offset that both
 * the path geometry and the drag handle use. AddToPath builds the polygon on normalized bounds,
 * and OnPaintAppearance fills and outlines it before handing it to TransformPath and SetPath. The
 * offset overrides map between a handle point and an offset measured along the bounds' height.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.Design.Shapes.Simple.Basic;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Undo;
using Artics = Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Basic;

namespace Zaldaren.Design.DataModel.Renderers.Shapes.Simple.Basic;

/// <summary>
/// Represents a diagonal stripe shape renderer.
/// </summary>
[Serializable]
public sealed class DiagonalStripeShapeRenderer : OffsetDrawingShapeRenderer<Artics.DiagonalStripeShapeRendererModel>, IDiagonalStripeShapeRenderer {
    #region Constructors
    internal DiagonalStripeShapeRenderer(IShape shape, Artics.DiagonalStripeShapeRendererModel model)
        : base(shape, model) { }

    /// <summary>
    /// Initializes a new instance of the <see cref="DiagonalStripeShapeRenderer"/> class with serialized data.
    /// </summary>
    /// <param name="info">The <see cref="System.Runtime.Serialization.SerializationInfo"/> that holds the serialized object data.</param>
    /// <param name="context">The <see cref="System.Runtime.Serialization.StreamingContext"/> that contains contextual information about the source or destination.</param>
    private DiagonalStripeShapeRenderer(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    #endregion
    #region Overrides of OffsetDrawingShapeRenderer
    /// <summary>
    /// The relative offset may reach 1 whatever the bounds; at 1 the band covers the whole
    /// upper-left triangle.
    /// </summary>
    protected override float GetMaximumRelativeOffset(RectangleF bounds) {
        return 1;
    }
    protected override float GetRelativeDimension(RectangleF bounds) {
        return bounds.Height;
    }
    protected override float GetFlippedRelativeDimension(float relativeDimension, RectangleF bounds) {
        return relativeDimension;
    }
    protected override PointF GetOffsetCore(RectangleF bounds) {
        var normalized = bounds;

        return new PointF(normalized.Left, normalized.Bottom - this.GetOffsetInPixels(bounds));
    }
    /// <summary>
    /// Turns a handle point back into an offset: a handle at Y=30 in bounds with Bottom 50 and
    /// Height 50 gives (50-30)/50 = 0.4.
    /// </summary>
    protected override float GetOffsetFromHandlePos(RectangleF r, PointF p) {
        return (r.Bottom - p.Y) / this.GetRelativeDimension(r);
    }
    #endregion

    #region Overrides of DrawingShapeRenderer
    public override void AddToPath(GraphicsPath path, RectangleF bounds) {
        var r = ImagingHelper.NormalizeRectangle(bounds);

        // Example: for r of 100 by 50 and offset 0.4, width is 40 and height is 20, giving
        // vertices (60,0), (0,30), (0,50), (100,0); the edge from (60,0) to (0,30) has the same
        // slope as the diagonal.
        var relativeOffset = this.GetOffset(r);
        var height = r.Height * relativeOffset;
        var width = r.Width * relativeOffset;

        path.AddPolygon(new[] {
            new PointF(r.Right - width, r.Top),
            new PointF(r.Left, r.Bottom - height),
            new PointF(r.Left, r.Bottom),
            new PointF(r.Right, r.Top)
        });
        this.Warp(path, bounds, r);
    }

    public override void OnPaintAppearance(PaintLayerEventArgs e) {
        var path = new GraphicsPath();
        this.AddToPath(path, e.Bounds);

        var normalizedBounds = ImagingHelper.NormalizeRectangle(e.Bounds);
        this.FillAndOutlinePath(e, path, normalizedBounds);

        this.TransformPath(path, e.Bounds);
        this.SetPath(path);
    }
    #endregion
}
