/*
 * Sealed container shape serialized as "group", adding only typed cloning.
 */
namespace Zaldaren.DataModel.Design.Shapes
{
    [Schema("group")]
    public sealed class GroupShapeModel : ContainerShapeModel
    {
        protected override ModelElement CloneModel(bool deep) => CloneModel<GroupShapeModel>(deep);
    }
}
