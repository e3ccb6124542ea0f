/*
 * "ovalCallout" model that inherits the callout base's vertex and ShowVertex and overrides only
 * CloneModel.
 */
using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Callouts
{
    [Schema(@"ovalCallout")]
    public sealed class OvalCalloutShapeRendererModel : CalloutBaseShapeRendererModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<OvalCalloutShapeRendererModel>(deep); 
        }
    }
}
