/*
 * Layer type for pie shapes; it only forwards its arguments to DrawingShapeLayer.
 */
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design.Shapes.Simple.Basic;

/// <summary>
/// Represents a pie
/// </summary>
public sealed class PieShapeLayer : DrawingShapeLayer
{
    public PieShapeLayer(Layers layers, IShape shape)
            : base(layers, shape)
    {
    }
}
