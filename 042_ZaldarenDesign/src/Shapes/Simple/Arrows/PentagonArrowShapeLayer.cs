/*
 * Timeline layer class for the pentagon arrow; it only forwards layers and shape to
 * RightArrowBaseShapeLayer.
 */
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design.Shapes.Simple.Arrows
{

    public sealed class PentagonArrowShapeLayer : RightArrowBaseShapeLayer
    {

        public PentagonArrowShapeLayer(Layers layers, IShape shape)
            : base(layers, shape)
        {
        }
    }

}
