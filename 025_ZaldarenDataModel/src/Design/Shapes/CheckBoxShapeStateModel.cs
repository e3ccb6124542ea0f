/*
 * Sealed shape state serialized as "checkShapeState", adding nothing beyond typed cloning.
 */
namespace Zaldaren.DataModel.Design.Shapes
{
    [Schema("checkShapeState")]
    public sealed class CheckBoxShapeStateModel : ShapeStateModel
    {
        protected override ModelElement CloneModel(bool deep) => CloneModel<CheckBoxShapeStateModel>(deep);
    }
}
