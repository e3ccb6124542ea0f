/*
 * Drawing shape serialized as "parallelogram"; all its data comes from the bases, and cloning
 * keeps this type.
 */
namespace Zaldaren.DataModel.Design.Shapes.Simple.Basic
{
    [SchemaAttribute("parallelogram")]
    public sealed class ParallelogramShapeModel : DrawingShapeModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return this.CloneModel<ParallelogramShapeModel>(deep);
        }
    }
}
