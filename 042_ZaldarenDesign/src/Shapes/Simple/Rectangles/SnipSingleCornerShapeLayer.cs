using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design.Shapes.Simple.Rectangles;

/// <summary>
/// Defines the <see cref="SnipSingleCornerShapeLayer" />.
/// </summary>
public class SnipSingleCornerShapeLayer : DrawingShapeLayer
{
    /// <summary>
    /// Initializes a new instance of the <see cref="SnipSingleCornerShapeLayer" /> class.
    /// </summary>
    public SnipSingleCornerShapeLayer(Layers layers, IShape shape) : base(layers, shape)
    {
    }
}
