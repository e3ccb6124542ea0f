/*
 * Wraps a cursor list as a single child element. Cursors reads and replaces the CursorListModel
 * child by type, and CloneModel passes this type to the base generic clone.
 */
using Zaldaren.DataModel.Design;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Storyline
{
    [Schema("curCtx")]
    [ChildElementInfo(typeof(CursorListModel))]
    public sealed class CursorContextModel : CollectionItemModel
    {
        public CursorListModel Cursors
        {
            get { return GetElement<CursorListModel>(); }
            set { SetElement(value); }
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<CursorContextModel>(deep);
        }
    }
}
