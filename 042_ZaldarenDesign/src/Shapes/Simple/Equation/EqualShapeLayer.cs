/*
 * A drawing layer bound to a shape, adding nothing to DrawingShapeLayer beyond its constructor.
 */
using Zaldaren.Drawing.Imaging;
namespace Zaldaren.Design.Shapes.Simple.Equation;

public sealed class EqualShapeLayer : DrawingShapeLayer
{
  public EqualShapeLayer(Layers layers, IShape shape) : base(layers, shape) { }
}
