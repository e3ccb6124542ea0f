/*
 * Drawing shape serialized as "smileyFace" with no members except cloning into its own type.
 */
namespace Zaldaren.DataModel.Design.Shapes.Simple.Basic
{
    [SchemaAttribute("smileyFace")]
    public sealed class SmileyFaceShapeModel : DrawingShapeModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return this.CloneModel<SmileyFaceShapeModel>(deep);
        }
    }
}
