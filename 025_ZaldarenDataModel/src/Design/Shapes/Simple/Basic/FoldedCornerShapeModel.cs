/*
 * Drawing shape serialized as "foldedCorner", adding only a clone override that returns its own
 * type.
 */
namespace Zaldaren.DataModel.Design.Shapes.Simple.Basic
{
    [SchemaAttribute("foldedCorner")]
    public sealed class FoldedCornerShapeModel : DrawingShapeModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return this.CloneModel<FoldedCornerShapeModel>(deep);
        }
    }
}
