/*
 * A time layer context under "paraTmCtx", accepted by TimeLayerContextListModel; it adds only a
 * typed clone.
 */
using Zaldaren.DataModel.Design;

namespace Zaldaren.DataModel.Timeline
{
    [Schema("paraTmCtx")]
    public sealed class ParagraphTimeLayerContextModel : TimeLayerContextModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<ParagraphTimeLayerContextModel>(deep);
        }
    }
}
