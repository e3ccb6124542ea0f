/*
 * Layer for rectangle shapes; it differs from its base only by returning false for HitTestPath.
 */
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design.Shapes.Simple.Rectangles;

public class RectangleShapeLayer : DrawingShapeLayer
{
  protected override bool HitTestPath
  {
    get
    {
      return false;
    }
  }

  public RectangleShapeLayer(Layers layers, IShape shape)
    : base(layers, shape)
  {
  }
}
