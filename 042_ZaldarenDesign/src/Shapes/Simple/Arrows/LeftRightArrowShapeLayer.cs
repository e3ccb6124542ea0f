/*
 * Timeline layer class for the double-headed arrow; it only forwards layers and shape to
 * RightArrowBaseShapeLayer.
 */
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design.Shapes.Simple.Arrows
{

    public sealed class LeftRightArrowShapeLayer : RightArrowBaseShapeLayer
    {

        public LeftRightArrowShapeLayer(Layers layers, IShape shape)
            : base(layers, shape)
        {
        }
    }

}
