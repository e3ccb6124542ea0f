/*
 * Model tagged "corner" whose constructor starts both inherited frame dimensions at 0.5, replacing
 * the base defaults of 0.34.
 */
using Zaldaren.DataModel.SchemaManagement;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Basic
{
    [Schema(@"corner")]
    public sealed class LShapeRendererModel : FrameBaseShapeRendererModel
    {
        public LShapeRendererModel()
        {
            this.FrameWidth = (SingleValue)0.5f;
            this.FrameHeight = (SingleValue)0.5f;
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<LShapeRendererModel>(deep); 
        }
    }
}
