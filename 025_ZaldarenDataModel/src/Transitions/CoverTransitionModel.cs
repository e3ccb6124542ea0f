/*
 * Declares the cover transition as a direction transition whose only override routes cloning to
 * its own type.
 */
using Zaldaren.DataModel.Design;

namespace Zaldaren.DataModel.Transitions
{
    [Schema("cover")]
    public sealed class CoverTransitionModel : DirectionTransitionModel
    {
        protected override ModelElement CloneModel(bool deep) => CloneModel<CoverTransitionModel>(deep);
    }
}
