/*
 * A time layer context under "fxdDurTmCtx", one of the types TimeLayerContextListModel accepts; it
 * adds only a typed clone.
 */
using Zaldaren.DataModel.Design;

namespace Zaldaren.DataModel.Timeline
{
    [Schema("fxdDurTmCtx")]
    public sealed class FixedDurationTimeLayerContextModel : TimeLayerContextModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<FixedDurationTimeLayerContextModel>(deep);
        }
    }
}
