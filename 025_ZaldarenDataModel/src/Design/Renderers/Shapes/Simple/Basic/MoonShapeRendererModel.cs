/*
 * "moon" model that sets the inherited Offset to 0.5 in its constructor. Otherwise it adds only
 * the CloneModel override.
 */
using Zaldaren.DataModel.SchemaManagement;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Basic
{
    [Schema(@"moon")]
    public sealed class MoonShapeRendererModel : OffsetDrawingShapeRendererModel
    {
        public MoonShapeRendererModel()
        {
            this.Offset = (SingleValue)0.5f;
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<MoonShapeRendererModel>(deep); 
        }
    }
}
