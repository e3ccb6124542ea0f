/*
 * "lnCall1BorderAccent" model that inherits the one-point line callout defaults. It is unsealed,
 * and the accent-bar model derives from it.
 */
using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Callouts
{
    [Schema(@"lnCall1BorderAccent")]
    public class LineCallout1BorderAndAccentBarShapeRendererModel : LineCallout1ShapeRendererModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<LineCallout1BorderAndAccentBarShapeRendererModel>(deep);
        }
    }
}
