/*
 * Layer type for chord shapes; only passes its arguments to DrawingShapeLayer.
 */
using Zaldaren.Design.Shapes.Simple;
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design.Shapes.Simple.Basic;

public sealed class ChordShapeLayer : DrawingShapeLayer
{
    public ChordShapeLayer(Layers layers, IShape shape) : base(layers, shape)
    {
    }
}
