/*
 * "lnCall1NoBorder" model that takes its single point and its vertex from
 * LineCallout1ShapeRendererModel and overrides only CloneModel.
 */
using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Callouts
{
    [Schema(@"lnCall1NoBorder")]
    public sealed class LineCallout1NoBorderShapeRendererModel : LineCallout1ShapeRendererModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<LineCallout1NoBorderShapeRendererModel>(deep); 
        }
    }
}
