/*
 * Theme color for a hyperlink style's decoration, stored as "dC"; all other behaviour is inherited
 * from ThemeColorModel.
 */
using Zaldaren.DataModel.Drawing;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design.TextStyles
{
    [Schema("dC")]
    public sealed class TextStyleHyperlinkStyleDecorationColorModel : ThemeColorModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<TextStyleHyperlinkStyleDecorationColorModel>(deep);
        }
    }
}
