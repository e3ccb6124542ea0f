/*
 * A directional transition under "push" that keeps the inherited Direction; it adds only a typed
 * clone.
 */
using Zaldaren.DataModel.Design;

namespace Zaldaren.DataModel.Transitions
{
    [Schema("push")]
    public sealed class PushTransitionModel : DirectionTransitionModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<PushTransitionModel>(deep);
        }
    }
}
