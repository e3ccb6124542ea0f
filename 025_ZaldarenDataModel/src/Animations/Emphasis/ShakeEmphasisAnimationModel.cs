/*
 * Shake emphasis item, written as shakeEmphasisAnimation; it has only the shared emphasis
 * settings, and cloning keeps the Shake type.
 */
namespace Zaldaren.DataModel.Animations.Emphasis
{
    [Schema("shakeEmphasisAnimation")]
    public sealed class ShakeEmphasisAnimationModel : EmphasisAnimationModel
    {
        protected override ModelElement CloneModel(bool deep) { return this.CloneModel<ShakeEmphasisAnimationModel>(deep); }

        public ShakeEmphasisAnimationModel() { }
    }
}
