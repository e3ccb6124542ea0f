/*
 * Inherits all behavior from SnipSingleCornerShapeLayer; its constructor only forwards the layers
 * and shape.
 */
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design.Shapes.Simple.Rectangles;

public sealed class RoundSingleCornerShapeLayer : SnipSingleCornerShapeLayer
{
    public RoundSingleCornerShapeLayer(Layers layers, IShape shape) : base(layers, shape)
    {
    }
}
