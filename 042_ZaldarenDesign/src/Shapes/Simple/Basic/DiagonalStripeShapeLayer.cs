/*
 * Layer type for diagonal stripe shapes, adding nothing to DrawingShapeLayer.
 */
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design.Shapes.Simple.Basic;

public sealed class DiagonalStripeShapeLayer : DrawingShapeLayer
{
    public DiagonalStripeShapeLayer(Layers layers, IShape shape) : base(layers, shape)
    {
    }
}
