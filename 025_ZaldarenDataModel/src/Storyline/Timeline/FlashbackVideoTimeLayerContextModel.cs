/*
 * A time layer context under its own schema name, listed as an accepted child of
 * TimeLayerContextListModel; it adds only a typed clone.
 */
using Zaldaren.DataModel.Design;

namespace Zaldaren.DataModel.Storyline.Timeline
{
    [Schema("flashVidTmCtx")]
    public sealed class FlashbackVideoTimeLayerContextModel : Zaldaren.DataModel.Timeline.TimeLayerContextModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<FlashbackVideoTimeLayerContextModel>(deep);
        }
    }
}
