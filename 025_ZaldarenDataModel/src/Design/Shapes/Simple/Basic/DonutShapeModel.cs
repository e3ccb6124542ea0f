/*
 * Drawing shape named "donut" with no extra fields; the clone override preserves the concrete
 * type.
 */
namespace Zaldaren.DataModel.Design.Shapes.Simple.Basic
{
    [SchemaAttribute("donut")]
    public sealed class DonutShapeModel : DrawingShapeModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return this.CloneModel<DonutShapeModel>(deep);
        }
    }
}
