/*
 * Layer for callout shapes: hit testing follows the drawn path, and the render rectangle grows to
 * include the vertex handle, so the tail is repainted together with the body.
 */
using System.Drawing;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design.Shapes.Simple.Callouts;

public abstract class CalloutBaseShapeLayer : DrawingShapeLayer
{
    protected override bool HitTestPath => true;

    protected override RectangleF AdjustRenderRectangle(RectangleF location)
    {
        location = base.AdjustRenderRectangle(location);
        if (Renderer is ICalloutBaseShapeRenderer renderer)
        {
            location = RectangleF.Union(location.NormalizeRectangle(), renderer.VertexRectangle);
        }
        return location;
    }

    protected override RectangleF UnrotatedBoundingBox(float zoomScaleFactor)
    {
        var rect = AdjustRenderRectangle(Location).NormalizeRectangle();
        // Adds a 30-unit margin scaled by zoom on every side (60 at zoom 2), then rotates about
        // the centre of the unrotated location.
        rect.Inflate(30 * zoomScaleFactor, 30 * zoomScaleFactor);
        return rect.RotateRectangle(ActualRotation, Location.NormalizeRectangle().Center());
    }

    protected CalloutBaseShapeLayer(Layers layers, IShape shape)
    : base(layers, shape)
    { }
}
