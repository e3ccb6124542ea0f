/*
 * Base timing record for one layer: start time, duration, minimum and maximum duration, three
 * visibility flags, the asset start time and a name. It is not sealed, and each layer-specific
 * context derives from it.
 */
using Zaldaren.DataModel.Design;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Timeline
{
    [Schema("tmCtx")]
    public class TimeLayerContextModel : CollectionItemModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<TimeLayerContextModel>(deep);
        }

        [Schema("start")]
        public Int32Value StartTime { get; set; } = 0;

        [Schema("dur")]
        public Int32Value Duration { get; set; } = 0;

        /// <summary>
        /// MinDuration is the only duration with a nonzero default, 250. MaxDuration starts at 0
        /// alongside HasMaxDuration set to false.
        /// </summary>
        [Schema("min")]
        public Int32Value MinDuration { get; set; } = 250;

        [Schema("max")]
        public Int32Value MaxDuration { get; set; } = 0;

        [Schema("hasMax")]
        public BooleanValue HasMaxDuration { get; set; } = false;

        [Schema("alwysShw")]
        public BooleanValue AlwaysShow { get; set; } = false;

        [Schema("untilEnd")]
        public BooleanValue ShowUntilEnd { get; set; } = false;

        [Schema("assetStart")]
        public Int32Value AssetStartTime { get; set; } = 0;

        [Schema("name")]
        public StringValue Name { get; set; } = "";
    }
}
