/*
 * Layer type for right-triangle shapes, adding nothing to DrawingShapeLayer.
 */
using Zaldaren.Drawing.Imaging;
namespace Zaldaren.Design.Shapes.Simple.Basic;

public sealed class RightTriangleShapeLayer : DrawingShapeLayer
{
    public RightTriangleShapeLayer(Layers layers, IShape shape)
        : base(layers, shape) { }
}
