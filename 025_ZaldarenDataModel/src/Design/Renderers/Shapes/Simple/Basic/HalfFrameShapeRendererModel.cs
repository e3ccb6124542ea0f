/*
 * "halfFrame" model that keeps FrameBaseShapeRendererModel's 0.34 width and height and overrides
 * only CloneModel.
 */
using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Basic
{
    [Schema(@"halfFrame")]
    public sealed class HalfFrameShapeRendererModel : FrameBaseShapeRendererModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<HalfFrameShapeRendererModel>(deep); 
        }
    }
}
