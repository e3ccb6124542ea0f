/*
 * Layer for the oval legacy callout; it inherits the vertex-aware bounds and path hit testing
 * unchanged.
 */
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design.Shapes.Simple.Callouts;

public sealed class LegacyOvalCalloutShapeLayer : LegacyCalloutBaseShapeLayer
{
    #region Constructor(s)

    public LegacyOvalCalloutShapeLayer(Layers layers, IShape shape)
        : base(layers, shape)
    {
    }

    #endregion
}
