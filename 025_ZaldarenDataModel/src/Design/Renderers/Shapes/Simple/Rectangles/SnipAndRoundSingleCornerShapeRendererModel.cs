/*
 * "snipRoundSingleCorner" variant that keeps both inherited corner values at 0.16666667 and adds
 * only a CloneModel override.
 */
using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Rectangles
{
    [Schema(@"snipRoundSingleCorner")]
    public sealed class SnipAndRoundSingleCornerShapeRendererModel : DoubleCornerRectangleShapeRendererModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<SnipAndRoundSingleCornerShapeRendererModel>(deep);
        }
    }
}
