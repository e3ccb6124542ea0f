/*
 * Unsealed shape state serialized as "charShapeState", adding nothing beyond typed cloning.
 */
namespace Zaldaren.DataModel.Design.Shapes
{
    [Schema("charShapeState")]
    public class CharacterShapeStateModel : ShapeStateModel
    {
        protected override ModelElement CloneModel(bool deep) => CloneModel<CharacterShapeStateModel>(deep);
    }
}
