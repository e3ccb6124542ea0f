/*
 * Draws an oval callout whose optional pointer is a 30° wedge cut into the outline and drawn out
 * to the vertex. AddToPath builds the shape as a circle of the bounds' shorter side at the origin,
 * then scales and moves it to fill the real bounds. OnPaintAppearance fills and outlines that path
 * and stores it, and skips painting when the bounds give nothing.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using Zaldaren.Design.Shapes.Simple.Callouts;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Utility;

namespace Zaldaren.Design.DataModel.Renderers.Shapes.Simple.Callouts;

[Serializable]
public sealed class OvalCalloutShapeRenderer : CalloutBaseShapeRenderer<Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Callouts.OvalCalloutShapeRendererModel>
{
    internal OvalCalloutShapeRenderer(IShape shape, Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Callouts.OvalCalloutShapeRendererModel model) : base(shape, model)
    {
    }

    private OvalCalloutShapeRenderer(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    /// <summary>
    ///     A shape renderer may create one or more logical shapes.
    /// </summary>
    /// <param name="path">Adds a shape where size is based on the computed bounds argument.</param>
    /// <param name="bounds">The computed bounds of the shape.</param>
    public override void AddToPath(GraphicsPath path, RectangleF bounds)
    {
        RectangleF r = ImagingHelper.NormalizeRectangle(bounds);
        float w = r.Width;
        var h = r.Height;
        var min = Math.Min(w, h);
        // Working in a square at the origin lets a circle and angle math stand in for the ellipse;
        // the vertex is computed in this square's frame.
        r = new RectangleF(0, 0, min, min);
        PointF vp = GetVertexCore(r);
        var p = new PointF(r.Left + (r.Width / 2), r.Top + (r.Height / 2));

        var dx = p.X - vp.X;
        var dy = p.Y - vp.Y;

        // Atan2 of center minus vertex points from the vertex toward the center; adding 180° turns
        // it to face the vertex. For a vertex straight right of center, this is 180 + 180 = 360
        // before normalizing.
        var theta = ImagingHelper.Radian2Degree((float)Math.Atan2(dy, dx)) + 180;
        theta = ImagingHelper.NormalizeAngle(theta);

        if (!FloatingPointHelper.Equal(r.Width, 0) && !FloatingPointHelper.Equal(r.Height, 0))
        {
            // A hidden vertex, or one inside the circle's radius, gives a plain circle.
            if (!ShowVertex || (Math.Sqrt(Math.Pow(dx, 2) + Math.Pow(dy, 2)) < min / 2))
            {
                path.AddEllipse(r);
            }
            else
            {
                // The arc starts 15° past the vertex direction and sweeps 330°, leaving a 30° gap.
                // The line to vp and the figure closing draw the two sides of the pointer.
                path.AddArc(r, theta + 15, 330);
                path.AddLines(new[] { vp, vp });
                path.CloseAllFigures();
            }

            // Example: bounds 200×100 at (50, 30) give a square side of 100 and scales 2 and 1.
            // Translate is prepended, so (x + 25)·2 and (y + 30)·1 land the square at (50, 30).
            // Negative raw bounds give negative scales, which mirror the shape.
            var scaleX = bounds.Width / r.Width;
            var scaleY = bounds.Height / r.Height;

            using (var mat = new Matrix(scaleX, 0, 0, scaleY, 0, 0))
            {
                mat.Translate(bounds.Left / scaleX, bounds.Top / scaleY);
                path.Transform(mat);
            }
        }
    }

    public override void OnPaintAppearance(PaintLayerEventArgs e)
    {
        var path = new GraphicsPath();
        AddToPath(path, e.Bounds);

        // Zero-size bounds leave the path empty, so nothing is filled or transformed.
        if (path.PointCount > 0)
        {
            FillAndOutlinePath(e, path);
            TransformPath(path, e.Bounds);
        }
        SetPath(path);
    }
}
