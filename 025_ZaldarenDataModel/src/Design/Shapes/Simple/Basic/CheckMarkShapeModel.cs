/*
 * Extends the frame base rather than the drawing base; serialized as "checkMark", cloned as
 * itself.
 */
namespace Zaldaren.DataModel.Design.Shapes.Simple.Basic
{
    [SchemaAttribute("checkMark")]
    public sealed class CheckMarkShapeModel : FrameBaseShapeModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return this.CloneModel<CheckMarkShapeModel>(deep);
        }
    }
}
