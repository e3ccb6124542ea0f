/*
 * Float width and height of a shape inside one state, inheriting all size handling from
 * SizeFModel.
 */
using Zaldaren.DataModel.SimpleModels;

namespace Zaldaren.DataModel.Design.Shapes
{
    [Schema("shapeSz")]
    public sealed class ShapeStateShapeSizeModel : SizeFModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<ShapeStateShapeSizeModel>(deep);
        }
    }
}
