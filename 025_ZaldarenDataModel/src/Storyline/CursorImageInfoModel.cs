/*
 * Describes one cursor image: a GuidValue id stored under "id" and a hotspot point child, which is
 * read and replaced by type through GetElement and SetElement. The class is not sealed, and
 * ProjectCursorImageInfoModel builds on it.
 */
using Zaldaren.DataModel.Design;
using Zaldaren.DataModel.SimpleModels;
using Zaldaren.DataModel.SimpleTypes;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Storyline
{
    [Schema("cur")]
    [ChildElementInfo(typeof(CursorImageInfoHotspotModel))]
    public class CursorImageInfoModel : CollectionItemModel
    {
        [Schema("id")]
        public GuidValue Id { get; set; }

        public CursorImageInfoHotspotModel Hotspot
        {
            get { return GetElement<CursorImageInfoHotspotModel>(); }
            set { SetElement(value); }
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<CursorImageInfoModel>(deep);
        }
    }
}
