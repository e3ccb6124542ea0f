/*
 * "lnCall1AccentBar" model deriving from the border-and-accent-bar variant, so it inherits the
 * one-point default layout. Only CloneModel is overridden.
 */
using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Callouts
{
    [Schema(@"lnCall1AccentBar")]
    public sealed class LineCallout1AccentBarShapeRendererModel : LineCallout1BorderAndAccentBarShapeRendererModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<LineCallout1AccentBarShapeRendererModel>(deep); 
        }
    }
}
