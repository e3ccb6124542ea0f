/*
 * "legacyOvalCallout" model that derives from CalloutBaseShapeRendererModel, not the legacy base.
 * It therefore inherits ShowVertex and the (0.8, 1.1230769) vertex.
 */
using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Callouts
{
    [Schema(@"legacyOvalCallout")]
    public sealed class LegacyOvalCalloutShapeRendererModel : CalloutBaseShapeRendererModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<LegacyOvalCalloutShapeRendererModel>(deep);
        }
    }
}
