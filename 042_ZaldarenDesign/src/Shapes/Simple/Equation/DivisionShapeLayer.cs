/*
 * Sealed layer type that takes all drawing and painting behavior from DrawingShapeLayer unchanged.
 */
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design.Shapes.Simple.Equation;

public sealed class DivisionShapeLayer(Layers layers, IShape shape) : DrawingShapeLayer(layers, shape);
