using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Utility;
using Artic = Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Basic;

namespace Zaldaren.Design.DataModel.Renderers.Shapes.Simple.Basic;

/// <summary>
/// Represents a donut shape renderer.
/// </summary>
[Serializable]
public sealed class DonutShapeRenderer : RadiusDrawingShapeRenderer<Artic.DonutShapeRendererModel> {
    #region Constructors
    internal DonutShapeRenderer(IShape shape, Artic.DonutShapeRendererModel model)
        : base(shape, model) { }

    /// <summary>
    /// Initializes a new instance of the <see cref="DonutShapeRenderer"/> class with serialized data.
    /// </summary>
    /// <param name="info">The <see cref="System.Runtime.Serialization.SerializationInfo"/> that holds the serialized object data.</param>
    /// <param name="context">The <see cref="System.Runtime.Serialization.StreamingContext"/> that contains contextual information about the source or destination.</param>
    private DonutShapeRenderer(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    #endregion
    #region Overrides of Radius DrawingShape Renderer

    /// <summary>
    /// The ring width is measured against the shape size, and half of it fills the donut
    /// completely.
    /// </summary>
    public override float GetMaximumRelativeRadius(RectangleF bounds) {
        return 0.5f;
    }

    public override void AddToPath(GraphicsPath path, RectangleF bounds) {
        var normalized = ImagingHelper.NormalizeRectangle(bounds);
        path.AddEllipse(normalized);

        // Subtract inner ellipse
        var radiusInPixels = this.GetRadiusInPixels(normalized);

        // Get intersection of the outer ellipsis against the inner one
        normalized.Inflate(-radiusInPixels, -radiusInPixels);
        // When the inner ellipse shrinks to a point the donut is a solid ellipse, and adding an
        // empty inner figure is skipped.
        if (FloatingPointHelper.Equal(normalized.Width, 0d, 0.00001) &&
            FloatingPointHelper.Equal(normalized.Height, 0d, 0.00001)) {
            return;
        }

        // Using a different GraphicsPath and reversing it and adding it to the path
        // will create the desired effect
        using (var innerPath = new GraphicsPath()) {
            // The inner ellipse is reversed so it winds against the outer one, which leaves a hole
            // under nonzero winding as well as alternate fill.
            innerPath.AddEllipse(normalized);
            innerPath.Reverse();
            path.AddPath(innerPath, false);
        }
    }

    public override void OnPaintAppearance(PaintLayerEventArgs e) {
        var path = new GraphicsPath();
        var normalizedBounds = e.Bounds;
        // Width and height shrink by one pixel before the path is built, and e.Bounds is replaced,
        // so later steps see the smaller bounds.
        normalizedBounds.Width -= 1;
        normalizedBounds.Height -= 1;
        e.Bounds = normalizedBounds;
        this.AddToPath(path, e.Bounds);

        var normalized = ImagingHelper.NormalizeRectangle(e.Bounds);
        this.FillAndOutlinePath(e, path, normalized);

        this.TransformPath(path, e.Bounds);
        this.SetPath(path);
    }

    protected override PointF GetRadiusCore(RectangleF bounds) {
        var normalized = bounds;
        var radius = this.GetRadiusInPixels(normalized);

        // The handle sits on the left edge at mid height, moved inward by the ring width.
        return new PointF(normalized.Left + radius, normalized.Top + normalized.Height / 2);
    }
    protected override float GetFlippedRelativeDimension(float relativeDimension, RectangleF bounds) {
        var value = relativeDimension;
        // A negative width means the shape is flipped horizontally, so the dimension changes sign
        // and the handle moves the other way.
        if (bounds.Width < 0) {
            value *= -1;
        }

        return value;
    }
    #endregion
}
