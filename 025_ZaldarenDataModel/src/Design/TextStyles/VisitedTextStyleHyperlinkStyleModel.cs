/*
 * Specializes the hyperlink style under schema name "vis" with no added members; cloning keeps
 * this sealed type.
 */
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design.TextStyles
{
    [Schema("vis")]
    public sealed class VisitedTextStyleHyperlinkStyleModel : TextStyleHyperlinkStyleModel
    {
        #region Implementation 

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<VisitedTextStyleHyperlinkStyleModel>(deep);
        }

        #endregion
    }
}
