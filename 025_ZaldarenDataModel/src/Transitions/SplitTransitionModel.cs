/*
 * A mask transition under "split" that keeps the inherited Direction; it adds only a typed clone.
 */
using Zaldaren.DataModel.Design;

namespace Zaldaren.DataModel.Transitions
{
    [Schema("split")]
    public sealed class SplitTransitionModel : MaskTransitionModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<SplitTransitionModel>(deep);
        }
    }
}
