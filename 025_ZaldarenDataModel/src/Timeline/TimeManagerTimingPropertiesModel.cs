/*
 * Timing settings for one item: the current time, the total duration, two visibility flags, and a
 * markers child marked NotRequired that is read and replaced by type.
 */
using Zaldaren.DataModel.Design;
using Zaldaren.DataModel.SimpleTypes;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Timeline
{
    [Schema("tmProps")]
    [ChildElementInfo(typeof(MarkersModel))]
    public sealed class TimeManagerTimingPropertiesModel : CollectionItemModel
    {
        [NotRequired]
        public MarkersModel Markers
        {
            get { return GetElement<MarkersModel>(); }
            set { SetElement(value); }
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<TimeManagerTimingPropertiesModel>(deep);
        }

        [Schema("cur")]
        public Int32Value CurrentTime { get; set; } = 0;

        /// <summary>
        /// TotalDuration is stored under "min" and defaults to 5000, while CurrentTime starts at 0.
        /// TimeManagerVisible defaults to true and HideAllDuringExtendedTime defaults to false.
        /// </summary>
        [Schema("min")]
        public Int32Value TotalDuration { get; set; } = 5000;

        [Schema("visible")]
        public BooleanValue TimeManagerVisible { get; set; } = true;

        [Schema("hideAll")]
        public BooleanValue HideAllDuringExtendedTime { get; set; } = false;
    }
}
