/*
 * Theme color for a hyperlink style's text, stored as "fC"; all other behaviour is inherited from
 * ThemeColorModel.
 */
using Zaldaren.DataModel.Drawing;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design.TextStyles
{
    [Schema("fC")]
    public sealed class TextStyleHyperlinkStyleForeColorModel : ThemeColorModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<TextStyleHyperlinkStyleForeColorModel>(deep);
        }
    }
}
