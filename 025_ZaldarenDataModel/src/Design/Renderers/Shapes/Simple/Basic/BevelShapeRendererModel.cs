/*
 * "bevel" model that reuses FrameShapeRendererModel's frame width unchanged and only overrides
 * CloneModel, so clones keep this type.
 */
using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Basic
{
    [Schema(@"bevel")]
    public sealed class BevelShapeRendererModel : FrameShapeRendererModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<BevelShapeRendererModel>(deep);
        }
    }
}
