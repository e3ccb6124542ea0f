/*
 * Models a header entry, schema "tocHdrEntry", with no members beyond TocEntryModel; cloning keeps
 * this sealed type.
 */
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design.TableOfContents
{
    [Schema("tocHdrEntry")]
    public sealed class TocHeaderEntryModel : TocEntryModel
    {
        #region Implementation 

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<TocHeaderEntryModel>(deep);
        }

        #endregion
    }
}
