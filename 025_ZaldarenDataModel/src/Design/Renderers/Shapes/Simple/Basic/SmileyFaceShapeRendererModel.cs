/*
 * "smileyFace" model that sets the inherited Offset to 0.8 in its constructor. Otherwise it only
 * overrides CloneModel, so clones keep this type.
 */
using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Basic
{
    [Schema(@"smileyFace")]
    public sealed class SmileyFaceShapeRendererModel : OffsetDrawingShapeRendererModel
    {
        public SmileyFaceShapeRendererModel()
        {
            this.Offset = (SimpleTypes.SingleValue)0.8f;
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<SmileyFaceShapeRendererModel>(deep); 
        }
    }
}
