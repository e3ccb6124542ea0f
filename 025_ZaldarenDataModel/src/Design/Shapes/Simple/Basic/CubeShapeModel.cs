/*
 * Serializes as "cube"; otherwise identical to its drawing base apart from cloning into its own
 * type.
 */
namespace Zaldaren.DataModel.Design.Shapes.Simple.Basic
{
    [SchemaAttribute("cube")]
    public sealed class CubeShapeModel : DrawingShapeModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return this.CloneModel<CubeShapeModel>(deep);
        }
    }
}
