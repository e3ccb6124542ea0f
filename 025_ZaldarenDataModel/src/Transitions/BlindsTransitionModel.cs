/*
 * Declares the blinds transition as a mask transition with no members of its own beyond cloning.
 */
using Zaldaren.DataModel.Design;

namespace Zaldaren.DataModel.Transitions
{
    [Schema("blinds")]
    public sealed class BlindsTransitionModel : MaskTransitionModel
    {
        protected override ModelElement CloneModel(bool deep) => CloneModel<BlindsTransitionModel>(deep);
    }
}
