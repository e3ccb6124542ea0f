/*
 * Drawing shape named "pie" whose sole member clones it as a PieShapeModel.
 */
namespace Zaldaren.DataModel.Design.Shapes.Simple.Basic
{
    [SchemaAttribute("pie")]
    public sealed class PieShapeModel : DrawingShapeModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return this.CloneModel<PieShapeModel>(deep);
        }
    }
}
