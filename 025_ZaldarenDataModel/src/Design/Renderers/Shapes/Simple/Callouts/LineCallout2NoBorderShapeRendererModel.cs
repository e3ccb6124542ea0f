/*
 * "lnCall2NoBorder" model that takes its two points and its vertex from
 * LineCallout2ShapeRendererModel and overrides only CloneModel.
 */
using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Callouts
{
    [Schema(@"lnCall2NoBorder")]
    public sealed class LineCallout2NoBorderShapeRendererModel : LineCallout2ShapeRendererModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<LineCallout2NoBorderShapeRendererModel>(deep); 
        }
    }
}
