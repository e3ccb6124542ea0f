using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design.Shapes.Simple.Basic;

/// <summary>
/// Represents a layer that contains a shape.
/// </summary>
public sealed class DonutShapeLayer : DrawingShapeLayer
{
    /// <summary>
    /// Initializes a new instance of the <see cref="DonutShapeLayer"/> class.
    /// </summary>
    /// <param name="layers">The global layer collection to which the layer belongs.</param>
    /// <param name="shape">The shape from which the layer is created.</param>
    public DonutShapeLayer(Layers layers, IShape shape) : base(layers, shape) { }
}
