/*
 * "cube" model that adds nothing to OffsetDrawingShapeRendererModel except a CloneModel override
 * returning this type.
 */
using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Basic
{
    [Schema(@"cube")]
    public sealed class CubeShapeRendererModel : OffsetDrawingShapeRendererModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<CubeShapeRendererModel>(deep);
        }
    }
}
