/*
 * Sealed layer type that takes all freeform behavior from FreeformShapeLayer unchanged.
 */
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design.Shapes.Simple.Lines;

public sealed class ScribbleShapeLayer(Layers layers, IShape shape) : FreeformShapeLayer(layers, shape);
