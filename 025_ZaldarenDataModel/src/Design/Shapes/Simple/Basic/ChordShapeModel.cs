/*
 * Memberless drawing shape under "chord"; it must override CloneModel because the drawing base
 * declares it abstract.
 */
namespace Zaldaren.DataModel.Design.Shapes.Simple.Basic
{
    [SchemaAttribute("chord")]
    public sealed class ChordShapeModel : DrawingShapeModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return this.CloneModel<ChordShapeModel>(deep);
        }
    }
}
