/*
 * "roundSingleCorner" model that reuses SnipSingleCornerShapeRendererModel's single Corner value,
 * default 0.16666667, with only a CloneModel override.
 */
using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Rectangles
{
    [Schema(@"roundSingleCorner")]
    public sealed class RoundSingleCornerShapeRendererModel : SnipSingleCornerShapeRendererModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<RoundSingleCornerShapeRendererModel>(deep); 
        }
    }
}
