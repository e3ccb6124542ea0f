/*
 * "lnCall2BorderAccent" model that inherits the two-point line callout defaults. It is unsealed,
 * and the accent model derives from it.
 */
using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Callouts
{
    [Schema(@"lnCall2BorderAccent")]
    public class LineCallout2BorderAndAccentBarShapeRendererModel : LineCallout2ShapeRendererModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<LineCallout2BorderAndAccentBarShapeRendererModel>(deep);
        }
    }
}
