/*
 * Drawing shape for the schema name "oval", contributing only its type-specific clone override.
 */
namespace Zaldaren.DataModel.Design.Shapes.Simple.Basic
{
    [SchemaAttribute("oval")]
    public sealed class OvalShapeModel : DrawingShapeModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return this.CloneModel<OvalShapeModel>(deep);
        }
    }
}
