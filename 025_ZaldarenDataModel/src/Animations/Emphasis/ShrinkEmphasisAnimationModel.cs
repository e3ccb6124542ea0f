/*
 * Shrink emphasis item, written as shrinkEmphasisAnimation; it has only the shared emphasis
 * settings, and cloning keeps the Shrink type.
 */
namespace Zaldaren.DataModel.Animations.Emphasis
{
    [Schema("shrinkEmphasisAnimation")]
    public sealed class ShrinkEmphasisAnimationModel : EmphasisAnimationModel
    {
        protected override ModelElement CloneModel(bool deep) { return this.CloneModel<ShrinkEmphasisAnimationModel>(deep); }

        public ShrinkEmphasisAnimationModel() { }
    }
}
