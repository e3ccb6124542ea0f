/*
 * Specializes the theme color model as a span style's foreground color under schema name
 * "foreCol"; cloning keeps this sealed type.
 */
using Zaldaren.DataModel.Drawing;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design.TextStyles
{
    [Schema("foreCol")]
    public sealed class TextStyleSpanStyleForeColorModel : ThemeColorModel
    {
        #region Implementation 

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<TextStyleSpanStyleForeColorModel>(deep);
        }

        #endregion
    }
}
