/*
 * "can" model that adds nothing to OffsetDrawingShapeRendererModel except a CloneModel override
 * returning this type.
 */
using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Basic
{
    [Schema(@"can")]
    public sealed class CanShapeRendererModel : OffsetDrawingShapeRendererModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<CanShapeRendererModel>(deep);
        }
    }
}
