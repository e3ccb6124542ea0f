using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design.Shapes.Simple.Basic;

/// <summary>
/// Represents a layer that contains a shape.
/// </summary>
public sealed class DiamondShapeLayer : DrawingShapeLayer
{
    /// <summary>
    /// Initializes a new instance of the <see cref="DiamondShapeLayer"/> class.
    /// </summary>
    /// <param name="layers">The global layer collection to which the layer belongs.</param>
    /// <param name="shape">The shape from which the layer is created.</param>
    public DiamondShapeLayer(Layers layers, IShape shape) : base(layers, shape) { }
}
