/*
 * Drawing shape named "rightTriangle", separate from the plain triangle shape, adding only a clone
 * override.
 */
namespace Zaldaren.DataModel.Design.Shapes.Simple.Basic
{
    [SchemaAttribute("rightTriangle")]
    public sealed class RightTriangleShapeModel : DrawingShapeModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return this.CloneModel<RightTriangleShapeModel>(deep);
        }
    }
}
