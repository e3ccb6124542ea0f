/*
 * Timeline layer class for the down arrow; it only forwards layers and shape to
 * RightArrowBaseShapeLayer.
 */
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design.Shapes.Simple.Arrows
{

    public class DownArrowShapeLayer : RightArrowBaseShapeLayer
    {

        public DownArrowShapeLayer(Layers layers, IShape shape)
            : base(layers, shape)
        {
        }
    }

}
