/*
 * Timeline layer class for the notched right arrow; it only forwards layers and shape to
 * RightArrowBaseShapeLayer.
 */
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design.Shapes.Simple.Arrows
{

    public sealed class NotchedRightArrowShapeLayer : RightArrowBaseShapeLayer
    {

        public NotchedRightArrowShapeLayer(Layers layers, IShape shape)
            : base(layers, shape)
        {
        }
    }

}
