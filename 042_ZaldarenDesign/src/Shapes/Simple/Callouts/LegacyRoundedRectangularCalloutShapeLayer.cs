/*
 * Sealed layer that adds nothing to its base; its constructor only forwards layers and shape.
 */
namespace Zaldaren.Design.Shapes.Simple.Callouts;


public sealed class LegacyRoundedRectangularCalloutShapeLayer : LegacyRectangularCalloutShapeLayer
{

    public LegacyRoundedRectangularCalloutShapeLayer(Zaldaren.Drawing.Imaging.Layers layers, IShape shape) : base(layers, shape)
    {
    }
}
