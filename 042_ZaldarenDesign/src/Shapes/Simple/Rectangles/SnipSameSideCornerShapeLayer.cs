using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design.Shapes.Simple.Rectangles;

/// <summary>
/// Layer for the shape with two snipped corners on one side; all behaviour comes from the
/// two-corner base layer.
/// </summary>
public sealed class SnipSameSideCornerShapeLayer : DoubleCornerRectangleShapeLayer
{
    /// <summary>
    /// Initializes a new instance of the <see cref="SnipSameSideCornerShapeLayer" /> class.
    /// </summary>
    public SnipSameSideCornerShapeLayer(Layers layers, IShape shape) : base(layers, shape)
    {
    }
}
