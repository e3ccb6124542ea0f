/*
 * A directional transition under "zoom" that keeps the inherited Direction; it adds only a typed
 * clone.
 */
using Zaldaren.DataModel.Design;

namespace Zaldaren.DataModel.Transitions
{
    [Schema("zoom")]
    public sealed class ZoomTransitionModel : DirectionTransitionModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<ZoomTransitionModel>(deep);
        }
    }
}
