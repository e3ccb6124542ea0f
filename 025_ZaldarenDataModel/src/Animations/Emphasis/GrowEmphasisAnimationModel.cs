/*
 * Grow emphasis item, written as growEmphasisAnimation; it has only the shared emphasis settings,
 * and cloning keeps the Grow type.
 */
namespace Zaldaren.DataModel.Animations.Emphasis
{
    [Schema("growEmphasisAnimation")]
    public sealed class GrowEmphasisAnimationModel : EmphasisAnimationModel
    {
        protected override ModelElement CloneModel(bool deep) { return this.CloneModel<GrowEmphasisAnimationModel>(deep); }

        public GrowEmphasisAnimationModel() { }
    }
}
