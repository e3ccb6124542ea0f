/*
 * Layer type for plaque shapes; it only forwards its arguments to DrawingShapeLayer.
 */
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design.Shapes.Simple.Basic;

/// <summary>
/// Represents a plaque
/// </summary>
public sealed class PlaqueShapeLayer : DrawingShapeLayer
{
    public PlaqueShapeLayer(Layers layers, IShape shape)
        : base(layers, shape)
    {
    }
}
