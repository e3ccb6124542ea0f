/*
 * Timeline layer for arc shapes; it adds nothing to DrawingShapeLayer but its constructor.
 */
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design.Shapes.Simple.Basic;

public sealed class ArcShapeLayer : DrawingShapeLayer
{
    public ArcShapeLayer(Layers layers, IShape shape)
        : base(layers, shape)
    {
    }
}
