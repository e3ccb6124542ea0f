/*
 * Drawing shape under "diamond"; its single override makes clones come back as DiamondShapeModel.
 */
namespace Zaldaren.DataModel.Design.Shapes.Simple.Basic
{
    [SchemaAttribute("diamond")]
    public sealed class DiamondShapeModel : DrawingShapeModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return this.CloneModel<DiamondShapeModel>(deep);
        }
    }
}
