/*
 * Inherits all behavior from DoubleCornerRectangleShapeLayer, passing the given layers and shape
 * straight to its constructor.
 */
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design.Shapes.Simple.Rectangles;

public sealed class RoundSameSideCornerShapeLayer : DoubleCornerRectangleShapeLayer
{
    public RoundSameSideCornerShapeLayer(Layers layers, IShape shape) : base(layers, shape)
    {
    }
}
