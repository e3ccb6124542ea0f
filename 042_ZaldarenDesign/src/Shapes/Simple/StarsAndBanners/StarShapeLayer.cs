/*
 * Layer class for star shapes; it adds nothing and only forwards its constructor to
 * DrawingShapeLayer.
 */
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design.Shapes.Simple.StarsAndBanners
{
    /// <summary>
    /// Draws a star
    /// </summary>
    public sealed class StarShapeLayer : DrawingShapeLayer
    {
        public StarShapeLayer(Layers layers, IShape shape)
            : base(layers, shape)
        {
        }
    }
}
