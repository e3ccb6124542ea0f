/*
 * Memberless drawing shape stored as "noSymbol", whose clone override keeps the concrete type on
 * copies.
 */
namespace Zaldaren.DataModel.Design.Shapes.Simple.Basic
{
    [SchemaAttribute("noSymbol")]
    public sealed class NoSymbolShapeModel : DrawingShapeModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return this.CloneModel<NoSymbolShapeModel>(deep);
        }
    }
}
