/*
 * Layer for legacy callouts that hit-tests against the drawn path and enlarges its unrotated box
 * to cover the renderer's vertex handle.
 */
using System.Drawing;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design.Shapes.Simple.Callouts;

public abstract class LegacyCalloutBaseShapeLayer : DrawingShapeLayer
{
    #region Constructor(s)

    protected LegacyCalloutBaseShapeLayer(Layers layers, IShape shape)
        : base(layers, shape)
    {
    }

    #endregion

    protected override bool HitTestPath => true;

    protected override RectangleF UnrotatedBoundingBox(float zoomScaleFactor)
    {
        var result = base.UnrotatedBoundingBox(zoomScaleFactor);

        if (Renderer is ILegacyCalloutBaseShapeRenderer legacyRenderer)
        {
            // The 12x12 handle square is normalized and grown by 2 on each side to 16x16, so the
            // whole handle falls inside the box.
            var legacyRect = legacyRenderer.VertexRectangle.NormalizeRectangle();
            legacyRect.Inflate(2, 2);
            result = RectangleF.Union(result, legacyRect);
        }

        // The box is returned unrotated; BoundingBox applies the rotation.
        return result;
    }
}
