/*
 * Drawing shape for schema name "cross", adding only the clone override the abstract base demands.
 */
namespace Zaldaren.DataModel.Design.Shapes.Simple.Basic
{
    [SchemaAttribute("cross")]
    public sealed class CrossShapeModel : DrawingShapeModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return this.CloneModel<CrossShapeModel>(deep);
        }
    }
}
