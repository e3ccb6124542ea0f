/*
 * "roundRectCallout" model that inherits the rectangular callout unchanged, adding only a
 * CloneModel override that returns this type.
 */
using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Callouts
{
    [Schema(@"roundRectCallout")]
    public sealed class RoundedRectangularCalloutShapeRendererModel : RectangularCalloutShapeRendererModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<RoundedRectangularCalloutShapeRendererModel>(deep);
        }
    }
}
