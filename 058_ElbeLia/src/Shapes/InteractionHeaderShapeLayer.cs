/*
 * Sealed subclass of DrawingShapeLayer that adds no behaviour and only forwards the layer
 * collection and shape to the base constructor.
 */
using Zaldaren.Design;
using Zaldaren.Design.Shapes.Simple;
using Zaldaren.Drawing.Imaging;

namespace ElbeLia.Shapes;

public sealed class InteractionHeaderShapeLayer : DrawingShapeLayer
{
    public InteractionHeaderShapeLayer(Layers layers, IShape shape)
        : base(layers, shape)
    {
    }
}
