/*
 * Typed scoring data stored under a shape; all behaviour comes from ScoringDataModel.
 */
namespace Zaldaren.DataModel.Design.Shapes
{
    [Schema("scoreData")]
    public sealed class ShapeScoringDataModel : ScoringDataModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<ShapeScoringDataModel>(deep);
        }
    }
}
