/*
 * Builds an oval callout outline: an ellipse whose rim is opened near the vertex and drawn out to
 * it as a pointer. OnPaintAppearance fills and outlines that path and keeps it via SetPath.
 */
#region

using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Drawing.Imaging;

#endregion

namespace Zaldaren.Design.Shapes.Simple.Callouts;

[Serializable]
public sealed class OvalCalloutShapeRenderer : CalloutBaseShapeRenderer
{
    public const string LocalName = "ovalCallout";

    protected override XName XName => LocalName;

    public override void AddToPath(GraphicsPath path, RectangleF bounds)
    {
        var r = ImagingHelper.NormalizeRectangle(bounds);
        var imgw = r.Width;
        var imgh = r.Height;
        var min = Math.Min(imgw, imgh);
        // The geometry is built in a square of side min(width, height) at the origin, then
        // stretched to the bounds at the end.
        r = new RectangleF(0, 0, min, min);
        var vertex = GetVertexCore(r);
        var pt = new PointF(r.Left + r.Width / 2, r.Top + r.Height / 2);
        double width = pt.X - vertex.X;
        double height = pt.Y - vertex.Y;
        // Atan2 of the centre minus the vertex gives the direction from the vertex to the centre;
        // adding 180 turns it toward the vertex.
        var angle = ImagingHelper.Radian2Degree((float)Math.Atan2(height, width)) + 180;
        angle = ImagingHelper.NormalizeAngle(angle);
        if (r.Width == 0 || r.Height == 0)
        {
            return;
        }

        // A hidden vertex, or one lying inside the circle's radius, gives a plain ellipse.
        if (!ShowVertex || Math.Sqrt(Math.Pow(width, 2) + Math.Pow(height, 2)) < min / 2)
        {
            path.AddEllipse(r);
        }
        else
        {
            // The arc starts 15 degrees past the vertex direction and sweeps 330, leaving a
            // 30-degree gap whose ends meet at the vertex when the figure closes.
            path.AddArc(r, angle + 15, 330);
            var center = path;
            PointF[] tri = [vertex, vertex];
            center.AddLines(tri);
            path.CloseAllFigures();
        }

        // The scale factors stretch the square to the bounds: bounds of 200 by 100 give min 100,
        // sx 2 and sy 1.
        var sx = bounds.Width / r.Width;
        var sy = bounds.Height / r.Height;
        using var matrix = new Matrix(sx, 0f, 0f, sy, 0f, 0f);
        // Translate is prepended to the scale, so the offsets are divided by the scale factors to
        // land at bounds.Left and bounds.Top.
        matrix.Translate(bounds.Left / sx, bounds.Top / sy);
        path.Transform(matrix);
    }

    public override void OnPaintAppearance(PaintLayerEventArgs e)
    {
        var graphicsPath = new GraphicsPath();
        AddToPath(graphicsPath, e.Bounds);
        // An empty path from zero-size bounds is neither filled nor transformed, but it is still
        // stored.
        if (graphicsPath.PointCount > 0)
        {
            FillAndOutlinePath(e, graphicsPath);
            TransformPath(graphicsPath, e.Bounds);
        }

        SetPath(graphicsPath);
    }

    public OvalCalloutShapeRenderer(IShape shape) : base(shape)
    {
    }

    public OvalCalloutShapeRenderer(OvalCalloutShapeRenderer other, CopyOptions copyOptions) : base(other, copyOptions)
    {
    }

    public OvalCalloutShapeRenderer(XElement xelement, Zaldaren.Runtime.Serialization.IXContext context) : base(xelement,
        context)
    {
    }

    private OvalCalloutShapeRenderer(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
}
