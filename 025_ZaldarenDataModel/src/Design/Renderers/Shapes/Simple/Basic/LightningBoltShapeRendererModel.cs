/*
 * "bolt" model with no values of its own; only CloneModel is overridden, so clones keep this type.
 */
using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Basic
{
    [Schema(@"bolt")]
    public sealed class LightningBoltShapeRendererModel : DrawingShapeRendererModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<LightningBoltShapeRendererModel>(deep);
        }
    }
}
