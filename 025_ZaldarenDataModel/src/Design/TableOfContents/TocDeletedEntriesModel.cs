/*
 * Reuses the table-of-contents entry list under schema name "deleted", inheriting its six allowed
 * entry kinds; cloning keeps this subtype.
 */
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design.TableOfContents
{
    [Schema("deleted")]
    public sealed class TocDeletedEntriesModel : TocEntriesModel
    {
        #region Implementation 

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<TocDeletedEntriesModel>(deep);
        }

        #endregion
    }
}
