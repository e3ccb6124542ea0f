/*
 * Specializes the theme color model as a span style's background color under schema name
 * "backCol"; cloning keeps this sealed type.
 */
using Zaldaren.DataModel.Drawing;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design.TextStyles
{
    [Schema("backCol")]
    public sealed class TextStyleSpanStyleBackgroundColorModel : ThemeColorModel
    {
        #region Implementation 

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<TextStyleSpanStyleBackgroundColorModel>(deep);
        }

        #endregion
    }
}
