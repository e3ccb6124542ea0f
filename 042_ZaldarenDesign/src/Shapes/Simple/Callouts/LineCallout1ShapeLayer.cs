/*
 * Layer type for this callout that passes its layers and shape straight to
 * LineCalloutBaseShapeLayer and adds nothing.
 */
namespace Zaldaren.Design.Shapes.Simple.Callouts;

using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Imaging;

public sealed class LineCallout1ShapeLayer(Layers layers, IShape shape)
	: LineCalloutBaseShapeLayer(layers, shape)
{
}
