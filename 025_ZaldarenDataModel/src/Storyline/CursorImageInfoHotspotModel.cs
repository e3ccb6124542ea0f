/*
 * A point stored under its own schema name, used as the hotspot child of a cursor image entry; it
 * adds only a typed clone.
 */
using Zaldaren.DataModel.Design;
using Zaldaren.DataModel.SimpleModels;

namespace Zaldaren.DataModel.Storyline
{
    [Schema("hotSpot")]
    public sealed class CursorImageInfoHotspotModel : PointModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<CursorImageInfoHotspotModel>(deep);
        }
    }
}
