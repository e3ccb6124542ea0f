/*
 * Plain shape serialized under "Endpoint", with no members beyond its own clone override.
 */
namespace Zaldaren.DataModel.Design.Shapes.MotionPaths
{
    [SchemaAttribute("Endpoint")]
    public sealed class EndPointModel : ShapeModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return this.CloneModel<EndPointModel>(deep);
        }
    }
}
