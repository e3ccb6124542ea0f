/*
 * Extends the frame shape rather than the drawing base directly, serializing as "bevel" and
 * cloning as itself.
 */
namespace Zaldaren.DataModel.Design.Shapes.Simple.Basic
{
    [SchemaAttribute("bevel")]
    public sealed class BevelShapeModel : FrameShapeModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return this.CloneModel<BevelShapeModel>(deep);
        }
    }
}
