/*
 * Drawing shape stored as "polygon"; it adds no point data of its own, only a clone override.
 */
namespace Zaldaren.DataModel.Design.Shapes.Simple.Basic
{
    [SchemaAttribute("polygon")]
    public sealed class PolygonShapeModel : DrawingShapeModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return this.CloneModel<PolygonShapeModel>(deep);
        }
    }
}
