/*
 * Layer type for polygon shapes; it only forwards to DrawingShapeLayer.
 */
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design.Shapes.Simple.Basic;

public sealed class PolygonShapeLayer : DrawingShapeLayer
{
    public PolygonShapeLayer(Layers layers, IShape shape)
            : base(layers, shape)
    {
    }
}
