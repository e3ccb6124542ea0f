/*
 * Timeline layer class for the left arrow; it only forwards layers and shape to
 * RightArrowBaseShapeLayer.
 */
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design.Shapes.Simple.Arrows
{

    public class LeftArrowShapeLayer : RightArrowBaseShapeLayer
    {

        public LeftArrowShapeLayer(Layers layers, IShape shape)
            : base(layers, shape)
        {
        }
    }

}
