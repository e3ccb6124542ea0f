/*
 * A directional transition under "uncover" that keeps the inherited Direction; it adds only a
 * typed clone.
 */
using Zaldaren.DataModel.Design;

namespace Zaldaren.DataModel.Transitions
{
    [Schema("uncover")]
    public sealed class UncoverTransitionModel : DirectionTransitionModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<UncoverTransitionModel>(deep);
        }
    }
}
