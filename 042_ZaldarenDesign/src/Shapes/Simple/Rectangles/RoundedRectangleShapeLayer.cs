/*
 * Adds nothing to DrawingShapeLayer; its constructor only forwards the layers and shape.
 */
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design.Shapes.Simple.Rectangles;

public class RoundedRectangleShapeLayer : DrawingShapeLayer
{
    public RoundedRectangleShapeLayer(Layers layers, IShape shape) : base(layers, shape)
    {
    }
}
