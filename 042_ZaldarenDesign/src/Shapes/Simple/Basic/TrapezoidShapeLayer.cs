/*
 * Layer type for trapezoid shapes, adding nothing to DrawingShapeLayer.
 */
using Zaldaren.Drawing.Imaging;
namespace Zaldaren.Design.Shapes.Simple.Basic;

public sealed class TrapezoidShapeLayer : DrawingShapeLayer
{
    public TrapezoidShapeLayer(Layers layers, IShape shape)
        : base(layers, shape) { }
}
