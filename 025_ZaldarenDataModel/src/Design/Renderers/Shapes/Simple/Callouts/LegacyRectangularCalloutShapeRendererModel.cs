/*
 * "legacyRectCallout" model on the legacy callout base. It is not sealed, and the legacy
 * rounded-rectangle model derives from it.
 */
using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Callouts
{
    [Schema(@"legacyRectCallout")]
    public class LegacyRectangularCalloutShapeRendererModel : LegacyCalloutBaseShapeRendererModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<LegacyRectangularCalloutShapeRendererModel>(deep); 
        }
    }
}
