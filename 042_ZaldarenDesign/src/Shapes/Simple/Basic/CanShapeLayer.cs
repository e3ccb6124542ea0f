/*
 * Layer type for can shapes; only passes its arguments to DrawingShapeLayer.
 */
using Zaldaren.Design.Shapes.Simple;
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design.Shapes.Simple.Basic;

public sealed class CanShapeLayer : DrawingShapeLayer
{
    public CanShapeLayer(Layers layers, IShape shape) : base(layers, shape)
    {
    }
}
