/*
 * Layer class for explosion shapes; it adds nothing and only forwards its constructor to
 * DrawingShapeLayer.
 */
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design.Shapes.Simple.StarsAndBanners
{
    /// <summary>
    /// Draws an explosiony thingy
    /// </summary>
    public sealed class ExplosionShapeLayer : DrawingShapeLayer
    {
        public ExplosionShapeLayer(Layers layers, IShape shape)
            : base(layers, shape)
        {
        }
    }
}
