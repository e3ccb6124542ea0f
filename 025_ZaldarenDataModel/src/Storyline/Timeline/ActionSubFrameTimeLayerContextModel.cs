/*
 * A time layer context under its own schema name, listed as an accepted child of
 * TimeLayerContextListModel; it adds only a typed clone.
 */
using Zaldaren.DataModel.Design;

namespace Zaldaren.DataModel.Storyline.Timeline
{
    [Schema("actSubTmCtx")]
    public sealed class ActionSubFrameTimeLayerContextModel : Zaldaren.DataModel.Timeline.TimeLayerContextModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<ActionSubFrameTimeLayerContextModel>(deep);
        }
    }
}
