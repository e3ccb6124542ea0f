/*
 * Reuses CharacterShapeStateModel under the "charState" tag, overriding only cloning so that
 * copies keep this type.
 */
namespace Zaldaren.DataModel.Design.Shapes
{
    [SchemaAttribute("charState")]
    public sealed class LegacyCharacterShapeStateModel : CharacterShapeStateModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<LegacyCharacterShapeStateModel>(deep);
        }
    }
}
