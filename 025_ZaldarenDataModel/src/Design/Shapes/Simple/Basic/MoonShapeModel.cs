/*
 * Drawing shape named "moon"; adds no attributes and clones into a new MoonShapeModel.
 */
namespace Zaldaren.DataModel.Design.Shapes.Simple.Basic
{
    [SchemaAttribute("moon")]
    public sealed class MoonShapeModel : DrawingShapeModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return this.CloneModel<MoonShapeModel>(deep);
        }
    }
}
