/*
 * A time layer context for zoom and pan. On top of the inherited timing fields, it holds one
 * ZoomPanBoundsModel child as Bounds, read and replaced by type, and a zoom speed.
 */
using Zaldaren.DataModel.Design;
using Zaldaren.DataModel.SimpleTypes;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Storyline.Timeline
{
    [Schema("zoomTmCtx")]
    [ChildElementInfo(typeof(ZoomPanBoundsModel))]
    public sealed class ZoomPanTimeLayerContextModel : Zaldaren.DataModel.Timeline.TimeLayerContextModel
    {
        public ZoomPanBoundsModel Bounds
        {
            get { return GetElement<ZoomPanBoundsModel>(); }
            set { SetElement(value); }
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<ZoomPanTimeLayerContextModel>(deep);
        }

        /// <summary>
        /// Stored under "speed" and defaulting to Medium.
        /// </summary>
        [Schema("speed")]
        public EnumValue<Enums.ZoomPanZoomSpeed> Speed { get; set; } = Enums.ZoomPanZoomSpeed.Medium;
    }
}
