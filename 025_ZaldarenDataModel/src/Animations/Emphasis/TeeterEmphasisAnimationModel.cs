/*
 * Teeter emphasis item, written as teeterEmphasisAnimation; it has only the shared emphasis
 * settings, and cloning keeps the Teeter type.
 */
namespace Zaldaren.DataModel.Animations.Emphasis
{
    [Schema("teeterEmphasisAnimation")]
    public sealed class TeeterEmphasisAnimationModel : EmphasisAnimationModel
    {
        protected override ModelElement CloneModel(bool deep) { return this.CloneModel<TeeterEmphasisAnimationModel>(deep); }

        public TeeterEmphasisAnimationModel() { }
    }
}
