/*
 * Float rectangle for text bounds; everything comes from RectangleFModel except the type used when
 * cloning.
 */
using Zaldaren.DataModel.SimpleModels;

namespace Zaldaren.DataModel.Design.Shapes
{
    [Schema("bounds")]
    public sealed class TextBoundsModel : RectangleFModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<TextBoundsModel>(deep);
        }
    }
}
