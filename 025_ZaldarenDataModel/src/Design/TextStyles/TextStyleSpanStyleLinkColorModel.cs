/*
 * Specializes the theme color model as a span style's link color under schema name "lnkCol";
 * cloning keeps this sealed type.
 */
using Zaldaren.DataModel.Drawing;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design.TextStyles
{
    [Schema("lnkCol")]
    public sealed class TextStyleSpanStyleLinkColorModel : ThemeColorModel
    {
        #region Implementation 

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<TextStyleSpanStyleLinkColorModel>(deep);
        }

        #endregion
    }
}
