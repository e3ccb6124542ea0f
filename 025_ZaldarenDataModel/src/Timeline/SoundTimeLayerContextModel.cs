/*
 * A sound layer's timing context. Beyond the inherited timing fields, it stores AudioStart under
 * "audioStart", defaulting to 0.
 */
using Zaldaren.DataModel.Design;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Timeline
{
    [Schema("sndTmCtx")]
    public sealed class SoundTimeLayerContextModel : TimeLayerContextModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<SoundTimeLayerContextModel>(deep);
        }

        [Schema("audioStart")]
        public Int32Value AudioStart { get; set; } = 0;
    }
}
