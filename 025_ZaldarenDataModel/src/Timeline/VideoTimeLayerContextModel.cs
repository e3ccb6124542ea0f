/*
 * A time layer context under "vidTmCtx", accepted by TimeLayerContextListModel; it adds only a
 * typed clone.
 */
using Zaldaren.DataModel.Design;

namespace Zaldaren.DataModel.Timeline
{
    [Schema("vidTmCtx")]
    public sealed class VideoTimeLayerContextModel : TimeLayerContextModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<VideoTimeLayerContextModel>(deep);
        }
    }
}
