using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Xml.Linq;

using Zaldaren.Drawing.Imaging;
using Zaldaren.Runtime.Serialization;
using System;

namespace Zaldaren.Design.Shapes.Simple.Basic;

/// <summary>
/// Represents the drawing of a <see cref="IShape"/>.
/// </summary>
[Serializable]
public sealed class DonutShapeRenderer : RadiusDrawingShapeRenderer
{
    #region Serialization

    /// <summary>
    /// Same element name as the shape's; shape and renderer are told apart by the type that reads
    /// them.
    /// </summary>
    public const string LocalName = "donut";

    /// <inheritdoc />
    protected override XName XName => LocalName;

    /// <summary>
    /// Initializes a new instance of the <see cref="DonutShapeRenderer" /> class.
    /// </summary>
    /// <param name="info">The object that holds the serialized object data.</param>
    /// <param name="context">The contextual information about the source or destination.</param>
    private DonutShapeRenderer(SerializationInfo info, StreamingContext context)
        : base(info, context) { }

    #endregion Serialization

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="DonutShapeRenderer" /> class.
    /// </summary>
    /// <param name="shape">The shape that is drawn.</param>
    public DonutShapeRenderer(IShape shape) : base(shape) { }

    /// <summary>
    /// Initializes a new instance of the <see cref="DonutShapeRenderer" /> class.
    /// </summary>
    /// <param name="other">A <see cref="DonutShapeRenderer" /> object to copy.</param>
    /// <param name="copyOptions">Specifies how to copy the specified <paramref name="other"/>.</param>
    public DonutShapeRenderer(DonutShapeRenderer other, CopyOptions copyOptions) : base(other, copyOptions) { }

    /// <summary>
    /// Initializes a new instance of the <see cref="DonutShapeRenderer" /> class.
    /// </summary>
    /// <param name="xelement">
    /// The <see cref="XElement" /> from which the object was deserialized.
    /// </param>
    /// <param name="context">Contains out-of-band information about the current serialization state.</param>
    public DonutShapeRenderer(XElement xelement, IXContext context) : base(xelement, context) { }

    #endregion Constructors

    #region Overrides

    /// <inheritdoc />
    public override float GetMaximumRelativeRadius(RectangleF bounds)
    {
        // that's 50% and it's a diameter
        return 0.5f;
    }


    /// <inheritdoc />
    protected override PointF GetRadiusCore(RectangleF bounds)
    {
        var r = bounds;

        // The handle sits on the horizontal midline, one ring width right of the left edge; bounds
        // at X 0, Y 0 with size 100 x 60 and a 15-pixel radius give (15, 30).
        return new(
            r.Left + GetRadiusInPixels(r),
            r.Top + (r.Height / 2));
    }

    /// <inheritdoc />
    protected override float GetFlippedRelativeDimension(float relativeDimension, RectangleF bounds)
    {
        // A negative width means the shape is mirrored, so the dimension takes a negative sign to
        // keep the handle moving the right way.
        var effectiveDimension = relativeDimension;

        if (bounds.Width < 0)
        {
            effectiveDimension *= -1;
        }

        return effectiveDimension;
    }

    /// <inheritdoc />
    public override void AddToPath(GraphicsPath path, RectangleF bounds)
    {
        // Normalized so that an ellipse and an inset can be built from mirrored bounds with
        // negative size.
        var r = ImagingHelper.NormalizeRectangle(bounds);

        path.AddEllipse(r);

        var radiusLength = GetRadiusInPixels(r);

        // Shrinks by the ring width on every side to give the hole; 100 x 60 with a radius of 15
        // leaves 70 x 30.
        r.Inflate(-radiusLength, -radiusLength);

        // The hole is added only when the inset leaves some width or height.
        if (0 != r.Width || 0 != r.Height)
        {
            using var tempPath = new GraphicsPath();

            tempPath.AddEllipse(r);
            // Reversed so the hole winds against the outer ellipse and is left unfilled under the
            // nonzero fill rule.
            tempPath.Reverse();

            path.AddPath(tempPath, false);
        }
    }

    /// <inheritdoc />
    public override void OnPaintAppearance(PaintLayerEventArgs e)
    {
        var backgroundPath = new GraphicsPath();

        var bounds = e.Bounds;
        // One pixel off each dimension, so the outline stays inside the layer area.
        bounds.Width--;
        bounds.Height--;
        // Written back so the same shrunken bounds are used for the path, the fill and the
        // transform.
        e.Bounds = bounds;
        AddToPath(backgroundPath, e.Bounds);

        var normalizedBounds = ImagingHelper.NormalizeRectangle(e.Bounds);
        FillAndOutlinePath(e, backgroundPath, normalizedBounds);
        TransformPath(backgroundPath, e.Bounds);
        SetPath(backgroundPath);
    }


    #endregion Overrides
}
