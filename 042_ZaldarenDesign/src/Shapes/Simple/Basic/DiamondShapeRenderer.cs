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
public sealed class DiamondShapeRenderer : DrawingShapeRenderer
{
    #region Serialization

    /// <summary>
    /// Same element name as the shape's; shape and renderer are told apart by the type that reads
    /// them, not by this name.
    /// </summary>
    public const string LocalName = "diamond";

    /// <inheritdoc />
    protected override XName XName => LocalName;

    /// <summary>
    /// Initializes a new instance of the <see cref="DiamondShapeRenderer" /> class.
    /// </summary>
    /// <param name="info">The object that holds the serialized object data.</param>
    /// <param name="context">The contextual information about the source or destination.</param>
    private DiamondShapeRenderer(SerializationInfo info, StreamingContext context)
        : base(info, context) { }

    #endregion Serialization

    #region Overrides

    /// <inheritdoc />
    public override PointF[] GetHandlePoints(RectangleF r)
    {
        // A diamond has no adjustment handle, so no handle points are reported to the editor.
        return [];
    }

    /// <inheritdoc />
    protected override bool HandleContains(int x, int y)
    {
        // With no handle, a hit test never claims the point, and SetHandlePos is never reached
        // through a drag.
        return false;
    }

    /// <inheritdoc />
    protected override void SetHandlePos(RectangleF r, PointF p)
    {
    }

    #endregion Overrides

    /// <inheritdoc />
    public override void AddToPath(GraphicsPath path, RectangleF bounds)
    {
        // Horizontal centre; for bounds at X 10 with width 40 this is 30, where the top and bottom
        // tips sit.
        var unit = bounds.Left + (bounds.Width / 2);
        // Vertical centre, where the left and right tips sit.
        var vert = bounds.Top + (bounds.Height / 2);

        // The tips run top, left, bottom, right, so the outline is counter-clockwise on screen.
        path.AddPolygon([
            new PointF(unit, bounds.Top),
            new PointF(bounds.Left, vert),
            new PointF(unit, bounds.Bottom),
            new PointF(bounds.Right, vert),
        ]);

        // Closes the figure so the outline joins back from the right tip to the top tip.
        path.CloseAllFigures();
    }

    /// <inheritdoc />
    public override void OnPaintAppearance(PaintLayerEventArgs e)
    {
        // The path is kept by SetPath afterwards, so it is not disposed here.
        var backgroundPath = new GraphicsPath();
        AddToPath(backgroundPath, e.Bounds);

        // Fill and outline are drawn from the untransformed path; the transform is applied only to
        // the stored copy.
        FillAndOutlinePath(e, backgroundPath);
        TransformPath(backgroundPath, e.Bounds);
        SetPath(backgroundPath);
    }


    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="DiamondShapeRenderer" /> class.
    /// </summary>
    /// <param name="shape">The shape that is drawn.</param>
    public DiamondShapeRenderer(IShape shape) : base(shape) { }

    /// <summary>
    /// Initializes a new instance of the <see cref="DiamondShapeRenderer" /> class.
    /// </summary>
    /// <param name="other">A <see cref="DiamondShapeRenderer" /> object to copy.</param>
    /// <param name="copyOptions">Specifies how to copy the specified <paramref name="other"/>.</param>
    public DiamondShapeRenderer(DiamondShapeRenderer other, CopyOptions copyOptions) : base(other, copyOptions) { }

    /// <summary>
    /// Initializes a new instance of the <see cref="DiamondShapeRenderer" /> class.
    /// </summary>
    /// <param name="xelement">
    /// The <see cref="XElement" /> from which the object was deserialized.
    /// </param>
    /// <param name="context">Contains out-of-band information about the current serialization state.</param>
    public DiamondShapeRenderer(XElement xelement, IXContext context) : base(xelement, context) { }

    #endregion Constructors
}
