/*
 * Drawing shape named "can" whose only member clones it as a CanShapeModel.
 */
namespace Zaldaren.DataModel.Design.Shapes.Simple.Basic
{
    [SchemaAttribute("can")]
    public sealed class CanShapeModel : DrawingShapeModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return this.CloneModel<CanShapeModel>(deep);
        }
    }
}
