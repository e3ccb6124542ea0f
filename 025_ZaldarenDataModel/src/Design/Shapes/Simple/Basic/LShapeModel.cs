/*
 * Frame base shape serialized under "corner", not under its class name; it only overrides cloning.
 */
namespace Zaldaren.DataModel.Design.Shapes.Simple.Basic
{
    [SchemaAttribute("corner")]
    public sealed class LShapeModel : FrameBaseShapeModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return this.CloneModel<LShapeModel>(deep);
        }
    }
}
