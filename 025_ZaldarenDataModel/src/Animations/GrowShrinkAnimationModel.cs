/*
 * Grow-shrink animation stored as growShrink, with only the inherited Direction and base timing;
 * cloning keeps the GrowShrink type.
 */
using Zaldaren.DataModel.Enums;

namespace Zaldaren.DataModel.Animations
{
    [Schema("growShrink")]
    public sealed class GrowShrinkAnimationModel : DirectionAnimationModel
    {
        protected override ModelElement CloneModel(bool deep) { return this.CloneModel<GrowShrinkAnimationModel>(deep); }

        public GrowShrinkAnimationModel() { }
    }
}
