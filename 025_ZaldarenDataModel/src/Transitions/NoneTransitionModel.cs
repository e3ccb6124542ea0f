/*
 * A transition under "none" that has only the inherited duration; it adds only a typed clone.
 */
using Zaldaren.DataModel.Design;

namespace Zaldaren.DataModel.Transitions
{
    [Schema("none")]
    public sealed class NoneTransitionModel : TransitionModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<NoneTransitionModel>(deep);
        }
    }
}
