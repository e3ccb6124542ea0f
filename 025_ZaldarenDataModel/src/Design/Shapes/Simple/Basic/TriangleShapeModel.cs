/*
 * Drawing shape written under "triangle", distinct from the right triangle, with only a clone
 * override.
 */
namespace Zaldaren.DataModel.Design.Shapes.Simple.Basic
{
    [SchemaAttribute("triangle")]
    public sealed class TriangleShapeModel : DrawingShapeModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return this.CloneModel<TriangleShapeModel>(deep);
        }
    }
}
