/*
 * Timeline layer for block arc shapes; it adds nothing to DrawingShapeLayer but its constructor.
 */
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design.Shapes.Simple.Basic;

public sealed class BlockArcShapeLayer : DrawingShapeLayer
{
    public BlockArcShapeLayer(Layers layers, IShape shape)
        : base(layers, shape)
    {
    }
}
