/*
 * Layer type for cross shapes; only passes its arguments to DrawingShapeLayer.
 */
using Zaldaren.Design.Shapes.Simple;
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design.Shapes.Simple.Basic;

public sealed class CrossShapeLayer : DrawingShapeLayer
{
    public CrossShapeLayer(Layers layers, IShape shape): base (layers, shape)
    {
    }
}
