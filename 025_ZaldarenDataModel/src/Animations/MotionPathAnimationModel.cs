/*
 * Motion path animation stored as motion, holding only the base timing and easing settings.
 */
namespace Zaldaren.DataModel.Animations
{
    [Schema("motion")]
    public sealed class MotionPathAnimationModel : AnimationModel
    {
        protected override ModelElement CloneModel(bool deep) { return this.CloneModel<MotionPathAnimationModel>(deep); }

        public MotionPathAnimationModel() { }
    }
}
