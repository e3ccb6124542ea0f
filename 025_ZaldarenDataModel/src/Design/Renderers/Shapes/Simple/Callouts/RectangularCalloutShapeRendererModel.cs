/*
 * "rectCallout" model on the callout base. It is unsealed, and the rounded rectangular callout
 * derives from it.
 */
using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Callouts
{
    [Schema(@"rectCallout")]
    public class RectangularCalloutShapeRendererModel : CalloutBaseShapeRendererModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<RectangularCalloutShapeRendererModel>(deep);
        }
    }
}
