/*
 * Hyperlink style for the active state, stored under the "act" schema name; cloning yields another
 * instance of this type.
 */
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design.TextStyles
{
    [Schema("act")]
    public sealed class ActiveTextStyleHyperlinkStyleModel : TextStyleHyperlinkStyleModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<ActiveTextStyleHyperlinkStyleModel>(deep);
        }
    }
}
