/*
 * A random-bars mask transition. Its clone defaults deep to true when called on this type with no
 * argument.
 */
using Zaldaren.DataModel.Design;

namespace Zaldaren.DataModel.Transitions
{
    [Schema("randomBars")]
    public sealed class RandomBarsTransitionModel : MaskTransitionModel
    {
        protected override ModelElement CloneModel(bool deep = true)
        {
            return CloneModel<RandomBarsTransitionModel>(deep);
        }
    }
}
