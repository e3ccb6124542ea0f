/*
 * Drawing shape written as "bolt" in the schema, with a clone override as its only member.
 */
namespace Zaldaren.DataModel.Design.Shapes.Simple.Basic
{
    [SchemaAttribute("bolt")]
    public sealed class LightningBoltShapeModel : DrawingShapeModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return this.CloneModel<LightningBoltShapeModel>(deep);
        }
    }
}
