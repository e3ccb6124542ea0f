/*
 * Layer class shared by the right-arrow family; it only forwards layers and shape to
 * ArrowBaseShapeLayer.
 */
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design.Shapes.Simple.Arrows
{

    public class RightArrowBaseShapeLayer : ArrowBaseShapeLayer
    {

        public RightArrowBaseShapeLayer(Layers layers, IShape shape)
            : base(layers, shape)
        {
        }
    }

}
