/*
 * Layer for the rectangular legacy callout; it adds nothing to the shared vertex-aware layer.
 */
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design.Shapes.Simple.Callouts;

public class LegacyRectangularCalloutShapeLayer : LegacyCalloutBaseShapeLayer
{
    #region Constructor(s)

    public LegacyRectangularCalloutShapeLayer(Layers layers, IShape shape)
        : base(layers, shape)
    {
    }

    #endregion
}
