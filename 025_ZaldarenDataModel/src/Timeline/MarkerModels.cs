/*
 * A marker collection under "markers" that holds MarkerModel children and a NextId counter. This
 * NextId has no initializer, while the one in MarkersModel starts at 0.
 */
using Zaldaren.DataModel.Design;
using Zaldaren.DataModel.SimpleTypes;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Timeline
{
    [ChildElementInfo(typeof(MarkerModel))]
    [Schema("markers")]
    public sealed class MarkerModels : ModelCompositeElement
    {
        [Schema("nextId")]
        public Int32Value NextId { get; set; }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<MarkerModels>(deep);
        }
    }
}
