/*
 * A fade transition with a fade type stored under "type", defaulting to Smoothly. It derives
 * straight from TransitionModel, so it has no direction.
 */
using Zaldaren.DataModel.Design;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Transitions
{
    [Schema("fade")]
    public sealed class FadeTransitionModel : TransitionModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<FadeTransitionModel>(deep);
        }

        [Schema("type")]
        public EnumValue<FadeType> FadeType { get; set; } = Enums.FadeType.Smoothly;
    }
}
