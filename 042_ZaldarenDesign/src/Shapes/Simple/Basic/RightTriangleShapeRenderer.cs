/*
 * Draws the right triangle, with the right angle at the left-bottom corner, straight from the
 * layer bounds. It has no adjustment handle: the handle methods return nothing, report no hit and
 * ignore moves. OnPaintAppearance builds the path, fills and outlines it, transforms it and stores
 * it.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Runtime.Serialization;
namespace Zaldaren.Design.Shapes.Simple.Basic;

[Serializable]
public sealed class RightTriangleShapeRenderer : DrawingShapeRenderer
{
    public const string LocalName = "rightTriangle";

    public RightTriangleShapeRenderer(IShape shape)
        : base(shape) { }

    public RightTriangleShapeRenderer(RightTriangleShapeRenderer other, CopyOptions copyOptions)
        : base(other, copyOptions) { }

    public RightTriangleShapeRenderer(XElement xelement, IXContext context)
        : base(xelement, context) { }

    /// <inheritdoc />
    protected override XName XName => (XName)LocalName;

    /// <summary>
    /// Returns an empty array, so the triangle has no handle to drag.
    /// </summary>
    public override PointF[] GetHandlePoints(RectangleF r) => [];

    /// <inheritdoc />
    protected override bool HandleContains(int x, int y) => false;

    /// <inheritdoc />
    protected override void SetHandlePos(RectangleF r, PointF p)
    {
    }

    /// <summary>
    /// The bounds are not normalized, so a negative width makes Right fall left of Left and mirrors
    /// the triangle. The vertices are the left-bottom, left-top and right-bottom corners.
    /// </summary>
    public override void AddToPath(GraphicsPath path, RectangleF bounds)
    {
        path.AddPolygon([
            new PointF(bounds.Left, bounds.Bottom), new PointF(bounds.Left, bounds.Top), new PointF(bounds.Right, bounds.Bottom)
        ]);
    }

    /// <inheritdoc />
    public override void OnPaintAppearance(PaintLayerEventArgs e)
    {
        var path = new GraphicsPath();
        AddToPath(path, e.Bounds);
        // Unlike the offset renderers, no normalized rectangle is passed, because the path was
        // built from the raw bounds.
        FillAndOutlinePath(e, path);
        TransformPath(path, e.Bounds);
        SetPath(path);
    }

    #region Serialization

    private RightTriangleShapeRenderer(SerializationInfo info, StreamingContext context)
        : base(info, context) { }

    #endregion
}
