/*
 * "lnCall3BorderAccent" model that inherits the three-point line callout defaults. It is unsealed,
 * and the accent model derives from it.
 */
using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Callouts
{
    [Schema(@"lnCall3BorderAccent")]
    public class LineCallout3BorderAndAccentBarShapeRendererModel : LineCallout3ShapeRendererModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<LineCallout3BorderAndAccentBarShapeRendererModel>(deep);
        }
    }
}
