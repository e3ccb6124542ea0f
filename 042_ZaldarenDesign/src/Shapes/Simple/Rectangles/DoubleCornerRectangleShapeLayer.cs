using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design.Shapes.Simple.Rectangles
{
    /// <summary>
    /// Draws a rectangle w/ rounded corners
    /// </summary>
    public class DoubleCornerRectangleShapeLayer : DrawingShapeLayer
    {
        /// <summary>
        /// A layer that adds nothing to DrawingShapeLayer.
        /// </summary>
        public DoubleCornerRectangleShapeLayer(Layers layers, IShape shape)
            : base(layers, shape)
        {
        }
    }
}
