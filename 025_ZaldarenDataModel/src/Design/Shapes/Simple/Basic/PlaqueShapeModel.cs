/*
 * Drawing shape under "plaque" with no fields; it supplies the clone override the drawing base
 * requires.
 */
namespace Zaldaren.DataModel.Design.Shapes.Simple.Basic
{
    [SchemaAttribute("plaque")]
    public sealed class PlaqueShapeModel : DrawingShapeModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return this.CloneModel<PlaqueShapeModel>(deep);
        }
    }
}
