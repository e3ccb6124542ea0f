using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design.Shapes.Simple.Rectangles;

/// <summary>
/// Layer for the shape with one snipped and one rounded corner; all behaviour comes from the
/// two-corner base layer.
/// </summary>
public sealed class SnipAndRoundSingleCornerShapeLayer : DoubleCornerRectangleShapeLayer
{
    /// <summary>
    /// Initializes a new instance of the <see cref="SnipAndRoundSingleCornerShapeLayer" /> class.
    /// </summary>
    public SnipAndRoundSingleCornerShapeLayer(Layers layers, IShape shape) : base(layers, shape)
    {
    }
}
