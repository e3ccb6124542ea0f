/*
 * A time layer context under "txtTmCtx", accepted by TimeLayerContextListModel; it adds only a
 * typed clone.
 */
using Zaldaren.DataModel.Design;

namespace Zaldaren.DataModel.Timeline
{
    [Schema("txtTmCtx")]
    public sealed class TextBoxTimeLayerContextModel : TimeLayerContextModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<TextBoxTimeLayerContextModel>(deep);
        }
    }
}
