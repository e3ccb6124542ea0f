/*
 * Pulse emphasis item, written as pulseEmphasisAnimation; it has only the shared emphasis
 * settings, and cloning keeps the Pulse type.
 */
namespace Zaldaren.DataModel.Animations.Emphasis
{
    [Schema("pulseEmphasisAnimation")]
    public sealed class PulseEmphasisAnimationModel : EmphasisAnimationModel
    {
        protected override ModelElement CloneModel(bool deep) { return this.CloneModel<PulseEmphasisAnimationModel>(deep); }

        public PulseEmphasisAnimationModel() { }
    }
}
