/*
 * Models a slide entry, schema "tocSlideEntry"; it stays unsealed as the base of
 * TocQuizMakerSlideEntryModel and TocSlideDrawEntryModel.
 */
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design.TableOfContents
{
    [Schema("tocSlideEntry")]
    public class TocSlideEntryModel : TocEntryModel
    {
        #region Implementation 

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<TocSlideEntryModel>(deep);
        }

        #endregion
    }
}
