/*
 * Layer type for cube shapes, adding nothing to DrawingShapeLayer.
 */
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design.Shapes.Simple.Basic;

public sealed class CubeShapeLayer : DrawingShapeLayer
{
    public CubeShapeLayer(Layers layers, IShape shape) : base(layers, shape)
    {
    }
}
