/*
 * Callout layer, not sealed, that adds nothing beyond passing layers and shape to the base.
 */
#region

using Zaldaren.Drawing.Imaging;

#endregion

namespace Zaldaren.Design.Shapes.Simple.Callouts;

public class RectangularCalloutShapeLayer : CalloutBaseShapeLayer
{
    public RectangularCalloutShapeLayer(Layers layers, IShape shape) : base(layers, shape)
    {
    }
}
