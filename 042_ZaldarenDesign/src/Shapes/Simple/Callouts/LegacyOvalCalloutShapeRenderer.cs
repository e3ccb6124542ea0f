/*
 * Draws the oval legacy callout as an ellipse with a wedge tail out to the vertex. AddToPath
 * builds the outline on a square of the smaller side and then scales it onto the real bounds.
 * OnPaintAppearance fills and outlines that path, then stores it with SetPath.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Shapes.Simple.Callouts;

[Serializable]
public sealed class LegacyOvalCalloutShapeRenderer : CalloutBaseShapeRenderer, ILegacyCalloutBaseShapeRenderer
{
    public LegacyOvalCalloutShapeRenderer(IShape shape) : base(shape)
    {
    }

    public LegacyOvalCalloutShapeRenderer(LegacyOvalCalloutShapeRenderer other, CopyOptions copyOptions) : base(other, copyOptions)
    {
    }

    #region Constructor(s)

    public LegacyOvalCalloutShapeRenderer(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    #endregion

    #region Properties

    public const string LocalName = "legacyOvalCallout";

    protected override XName XName => LocalName;

    #endregion

    #region BinarySerialization

    #region Constructor(s)

    private LegacyOvalCalloutShapeRenderer(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    #endregion

    #endregion

    public override void AddToPath(GraphicsPath path, RectangleF bounds)
    {
        var normalizedBounds = bounds.NormalizeRectangle();

        float width = normalizedBounds.Width;
        float height = normalizedBounds.Height;
        // Building on a square keeps the arc angles circular; the stretch into an ellipse comes
        // from the final transform.
        float size = Math.Min(width, height);

        normalizedBounds = new RectangleF(0f, 0f, size, size);

        var vertex = GetVertexCore(normalizedBounds);
        var mid = new PointF(normalizedBounds.Left + (normalizedBounds.Width / 2), normalizedBounds.Top + (normalizedBounds.Height / 2));
        var dx = mid.X - vertex.X;
        // Atan2 points from the vertex to the centre, so adding 180 aims from the centre at the
        // vertex. With a 65 square and the default vertex this is about 108 degrees.
        var angle = ((float)Math.Atan2(mid.Y - vertex.Y, dx)).Radian2Degree() + 180;
        angle = angle.NormalizeAngle();

        if (normalizedBounds.Width == 0 ||
            normalizedBounds.Height == 0)
            return;

        // Starting 15 degrees past that direction and sweeping 330 leaves a 30-degree gap centred
        // on the vertex, here about 93 to 123 degrees.
        path.AddArc(normalizedBounds, angle + 15, 330);
        path.AddLines([vertex, vertex]);

        // Closing joins the arc's end to the vertex and the vertex back to the arc's start, which
        // forms the tail.
        path.CloseAllFigures();

        float zoomX = bounds.Width / normalizedBounds.Width;
        float zoomY = bounds.Height / normalizedBounds.Height;

        using var matrix = new Matrix(zoomX, 0, 0, zoomY, 0, 0);
        // Translate prepends, so the offset is applied before the scale, and dividing by the zoom
        // lands the path at bounds.Left and bounds.Top. The vertex is a fraction of the square, so
        // after scaling it sits at the same fraction of the real bounds.
        matrix.Translate(bounds.Left / zoomX, bounds.Top / zoomY);
        path.Transform(matrix);
    }

    public override void OnPaintAppearance(PaintLayerEventArgs e)
    {
        var graphicsPath = new GraphicsPath();
        AddToPath(graphicsPath, e.Bounds);
        FillAndOutlinePath(e, graphicsPath);
        TransformPath(graphicsPath, e.Bounds);
        SetPath(graphicsPath);
    }
}
