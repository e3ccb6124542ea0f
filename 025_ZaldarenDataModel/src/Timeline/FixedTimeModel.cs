/*
 * Abstract base for timed items that can be hidden or locked; both flags default to false.
 */
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Timeline
{
    public abstract class FixedTimeModel : TimeCollectionItemModel
    {
        [Schema("hide")]
        public BooleanValue Hidden { get; set; } = false;

        [Schema("lock")]
        public BooleanValue Locked { get; set; } = false;
    }
}
