/*
 * Hyperlink style for the hover state, stored as "hov"; cloning yields the same concrete type.
 */
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design.TextStyles
{
    [Schema("hov")]
    public sealed class HoverTextStyleHyperlinkStyleModel : TextStyleHyperlinkStyleModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<HoverTextStyleHyperlinkStyleModel>(deep);
        }
    }
}
