/*
 * A time layer context under its own schema name, accepted by TimeLayerContextListModel; it adds
 * only a typed clone.
 */
using Zaldaren.DataModel.Design;

namespace Zaldaren.DataModel.Storyline.Timeline
{
    [Schema("mouseTmCtx")]
    public sealed class MouseCursorTimeLayerContextModel : Zaldaren.DataModel.Timeline.TimeLayerContextModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<MouseCursorTimeLayerContextModel>(deep);
        }
    }
}
