/*
 * Specializes the slide entry under schema name "qm-toc-slide-entry" with no added members;
 * cloning keeps this sealed type.
 */
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design.TableOfContents
{
    [Schema("qm-toc-slide-entry")]
    public sealed class
        TocQuizMakerSlideEntryModel : TocSlideEntryModel
    {
        #region Implementation 

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<TocQuizMakerSlideEntryModel>(deep);
        }

        #endregion
    }
}
