/*
 * Cloud callout layer that adds nothing to the base callout layer.
 */
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design.Shapes.Simple.Callouts;

public sealed class CloudCalloutShapeLayer(Layers layers, IShape shape) : CalloutBaseShapeLayer(layers, shape)
{ }
