/*
 * Bounce animation stored as bounce, adding no settings to the base; cloning yields a
 * BounceAnimationModel.
 */
namespace Zaldaren.DataModel.Animations
{
    [Schema("bounce")]
    public sealed class BounceAnimationModel : AnimationModel
    {
        protected override ModelElement CloneModel(bool deep) { return CloneModel<BounceAnimationModel>(deep); }
        public BounceAnimationModel() { }
    }
}
