/*
 * A list of shapes, typed for its own schema name on top of ShapeListModel.
 */
namespace Zaldaren.DataModel.Design.Shapes
{
    [Schema("shapeLst")]
    public sealed class ShapesModel : ShapeListModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<ShapesModel>(deep);
        }
    }
}
