/*
 * Declares a sealed rounded-rectangle callout layer with no behavior of its own that passes its
 * layers and shape to RectangularCalloutShapeLayer.
 */
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design.Shapes.Simple.Callouts
{
    #region RoundedRectangular
    public sealed class RoundedRectangularCalloutShapeLayer : RectangularCalloutShapeLayer
    {
        public RoundedRectangularCalloutShapeLayer(Layers layers, IShape shape):base(layers,shape)
        { }
    }
    #endregion
}
