/*
 * "parallelogram" model on the offset base that adds only a CloneModel override returning this
 * type.
 */
using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Basic
{
    [Schema(@"parallelogram")]
    public sealed class ParallelogramShapeRendererModel : OffsetDrawingShapeRendererModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<ParallelogramShapeRendererModel>(deep);
        }
    }
}
