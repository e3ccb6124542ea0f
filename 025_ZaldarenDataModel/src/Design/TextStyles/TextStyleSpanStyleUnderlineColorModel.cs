/*
 * Specializes the theme color model as a span style's underline color under schema name
 * "ulineCol"; cloning keeps this sealed type.
 */
using Zaldaren.DataModel.Drawing;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design.TextStyles
{
    [Schema("ulineCol")]
    public sealed class TextStyleSpanStyleUnderlineColorModel : ThemeColorModel
    {
        #region Implementation 

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<TextStyleSpanStyleUnderlineColorModel>(deep);
        }

        #endregion
    }
}
