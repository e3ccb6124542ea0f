/*
 * "donut" model on the radius base that adds only a CloneModel override returning this type.
 */
using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Basic
{
    [Schema(@"donut")]
    public sealed class DonutShapeRendererModel : RadiusDrawingShapeRendererModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<DonutShapeRendererModel>(deep);
        }
    }
}
