/*
 * Layer for the round-diagonal-corner shape, adding nothing to DoubleCornerRectangleShapeLayer.
 */
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design.Shapes.Simple.Rectangles;

public sealed class RoundDiagonalCornerShapeLayer : DoubleCornerRectangleShapeLayer
{
  public RoundDiagonalCornerShapeLayer(Layers layers, IShape shape)
    : base(layers, shape)
  {
  }
}
