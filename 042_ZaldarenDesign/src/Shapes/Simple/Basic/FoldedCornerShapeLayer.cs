using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design.Shapes.Simple.Basic;

/// <summary>
/// Represents a layer that contains a shape.
/// </summary>
public sealed class FoldedCornerShapeLayer : DrawingShapeLayer
{
    /// <summary>
    /// Initializes a new instance of the <see cref="FoldedCornerShapeLayer"/> class.
    /// </summary>
    /// <param name="layers">The global layer collection to which the layer belongs.</param>
    /// <param name="shape">The shape from which the layer is created.</param>
    public FoldedCornerShapeLayer(Layers layers, IShape shape) : base(layers, shape) { }
}
