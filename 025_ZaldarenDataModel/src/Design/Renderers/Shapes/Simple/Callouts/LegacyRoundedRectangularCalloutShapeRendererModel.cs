/*
 * "legacyRoundRectCall" model that inherits the legacy rectangular callout unchanged apart from a
 * CloneModel override returning this type.
 */
using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Callouts
{
    [Schema(@"legacyRoundRectCall")]
    public sealed class LegacyRoundedRectangularCalloutShapeRendererModel : LegacyRectangularCalloutShapeRendererModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<LegacyRoundedRectangularCalloutShapeRendererModel>(deep); 
        }
    }
}
