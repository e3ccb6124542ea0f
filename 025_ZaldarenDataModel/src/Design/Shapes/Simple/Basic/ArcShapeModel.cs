/*
 * Drawing shape named "arc"; it adds only a clone override returning its own type.
 */
namespace Zaldaren.DataModel.Design.Shapes.Simple.Basic
{
    [SchemaAttribute("arc")]
    public sealed class ArcShapeModel : DrawingShapeModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return this.CloneModel<ArcShapeModel>(deep);
        }
    }
}
