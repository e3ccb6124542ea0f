/*
 * Callout layer whose only member is a constructor passing layers and shape to the base.
 */
#region

using Zaldaren.Drawing.Imaging;

#endregion

namespace Zaldaren.Design.Shapes.Simple.Callouts;

public sealed class OvalCalloutShapeLayer : CalloutBaseShapeLayer
{
    public OvalCalloutShapeLayer(Layers layers, IShape shape) : base(layers, shape)
    {
    }
}
