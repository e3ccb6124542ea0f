/*
 * Drawing shape named "trapezoid"; inherited text and alignment data plus a clone override are all
 * it has.
 */
namespace Zaldaren.DataModel.Design.Shapes.Simple.Basic
{
    [SchemaAttribute("trapezoid")]
    public sealed class TrapezoidShapeModel : DrawingShapeModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return this.CloneModel<TrapezoidShapeModel>(deep);
        }
    }
}
