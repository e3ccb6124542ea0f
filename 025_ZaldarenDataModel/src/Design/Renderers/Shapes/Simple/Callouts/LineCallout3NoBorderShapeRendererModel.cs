/*
 * "lnCall3NoBorder" model that takes its three points and its vertex from
 * LineCallout3ShapeRendererModel and overrides only CloneModel.
 */
using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Callouts
{
    [Schema(@"lnCall3NoBorder")]
    public sealed class LineCallout3NoBorderShapeRendererModel : LineCallout3ShapeRendererModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<LineCallout3NoBorderShapeRendererModel>(deep); 
        }
    }
}
