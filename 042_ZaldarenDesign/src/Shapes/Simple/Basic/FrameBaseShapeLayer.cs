using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design.Shapes.Simple.Basic;

/// <summary>
/// Represents a layer that contains a shape.
/// </summary>
public class FrameBaseShapeLayer : DrawingShapeLayer
{
    /// <summary>
    /// Initializes a new instance of the <see cref="FrameBaseShapeLayer"/> class.
    /// </summary>
    /// <param name="layers">The <see cref="Layers"/> collection of the layer.</param>
    /// <param name="shape">The shape of the layer.</param>
    public FrameBaseShapeLayer(Layers layers, IShape shape) : base(layers, shape) { }
}
