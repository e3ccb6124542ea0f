/*
 * Drawing shape serialized as "blockArc", with no members beyond a clone override of its own type.
 */
namespace Zaldaren.DataModel.Design.Shapes.Simple.Basic
{
    [SchemaAttribute("blockArc")]
    public sealed class BlockArcShapeModel : DrawingShapeModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return this.CloneModel<BlockArcShapeModel>(deep);
        }
    }
}
