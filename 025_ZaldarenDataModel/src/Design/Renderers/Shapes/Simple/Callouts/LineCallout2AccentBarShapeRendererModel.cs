/*
 * "lnCall2Accent" model deriving from the two-point border-and-accent-bar variant, so it inherits
 * that layout. Only CloneModel is overridden.
 */
using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Callouts
{
    [Schema(@"lnCall2Accent")]
    public sealed class LineCallout2AccentBarShapeRendererModel : LineCallout2BorderAndAccentBarShapeRendererModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<LineCallout2AccentBarShapeRendererModel>(deep);
        }
    }
}
