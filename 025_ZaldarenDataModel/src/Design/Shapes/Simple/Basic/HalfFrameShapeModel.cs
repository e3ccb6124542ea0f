/*
 * Frame base shape named "halfFrame"; like the check mark and corner shapes, it only overrides
 * cloning.
 */
namespace Zaldaren.DataModel.Design.Shapes.Simple.Basic
{
    [SchemaAttribute("halfFrame")]
    public sealed class HalfFrameShapeModel : FrameBaseShapeModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return this.CloneModel<HalfFrameShapeModel>(deep);
        }
    }
}
