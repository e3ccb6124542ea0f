/*
 * Reuses ProjectCursorsModel under the "curLst" schema name; it is the list type that
 * CursorContextModel exposes as Cursors.
 */
using Zaldaren.DataModel.Design;

namespace Zaldaren.DataModel.Storyline
{
    [Schema("curLst")]
    public sealed class CursorListModel : ProjectCursorsModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<CursorListModel>(deep);
        }
    }
}
