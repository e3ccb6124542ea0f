/*
 * Layer type for the not-equal shape; it only adds a constructor forwarding to DrawingShapeLayer.
 */
using Zaldaren.Drawing;

using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design.Shapes.Simple.Equation;

public sealed class NotEqualShapeLayer : DrawingShapeLayer
{
    public NotEqualShapeLayer(Layers layers, IShape shape)
        : base(layers, shape)
    {
    }
}
