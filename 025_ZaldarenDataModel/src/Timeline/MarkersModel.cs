/*
 * The marker collection used by TimeManagerTimingPropertiesModel. It holds MarkerModel children,
 * and NextId is stored under "nextId" and starts at 0.
 */
using Zaldaren.DataModel.Design;
using Zaldaren.DataModel.SimpleTypes;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Timeline
{
    [Schema("markers")]
    [ChildElementInfo(typeof(MarkerModel))]
    public sealed class MarkersModel : ModelCompositeElement
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<MarkersModel>(deep);
        }

        [Schema("nextId")]
        public Int32Value NextId { get; set; } = 0;
    }
}
