/*
 * "lnCall3Accent" model deriving from the three-point border-and-accent-bar variant, so it
 * inherits that layout. Only CloneModel is overridden.
 */
using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Callouts
{
    [Schema(@"lnCall3Accent")]
    public sealed class LineCallout3AccentBarShapeRendererModel : LineCallout3BorderAndAccentBarShapeRendererModel
    { 
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<LineCallout3AccentBarShapeRendererModel>(deep); 
        }
    }
}
