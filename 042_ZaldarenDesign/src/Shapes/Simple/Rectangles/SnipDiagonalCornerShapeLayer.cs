using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design.Shapes.Simple.Rectangles;

/// <summary>
/// Layer for the shape with two opposite snipped corners; all behaviour comes from the two-corner
/// base layer.
/// </summary>
public sealed class SnipDiagonalCornerShapeLayer : DoubleCornerRectangleShapeLayer
{
    /// <summary>
    /// Initializes a new instance of the <see cref="SnipDiagonalCornerShapeLayer" /> class.
    /// </summary>
    public SnipDiagonalCornerShapeLayer(Layers layers, IShape shape) : base(layers, shape)
    {
    }
}
