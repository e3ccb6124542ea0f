/*
 * Declares the checkerboard transition as a direction transition whose only override routes
 * cloning to its own type.
 */
using Zaldaren.DataModel.Design;

namespace Zaldaren.DataModel.Transitions
{
    [Schema("checker")]
    public sealed class CheckerboardTransitionModel : DirectionTransitionModel
    {
        protected override ModelElement CloneModel(bool deep) => CloneModel<CheckerboardTransitionModel>(deep);
    }
}
