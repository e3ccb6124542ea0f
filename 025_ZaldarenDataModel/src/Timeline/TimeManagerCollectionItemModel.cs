/*
 * Abstract base for items the time manager tracks. Each has a timing properties child, read and
 * replaced by type, and a visibility-locked flag that defaults to false.
 */
using Zaldaren.DataModel.Design;
using Zaldaren.DataModel.SimpleTypes;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Timeline
{
    [ChildElementInfo(typeof(TimeManagerTimingPropertiesModel))]
    public abstract class TimeManagerCollectionItemModel : CollectionItemModel
    {
        public TimeManagerTimingPropertiesModel TimingProperties
        {
            get { return GetElement<TimeManagerTimingPropertiesModel>(); }
            set { SetElement(value); }
        }

        [Schema("timeManagerVisibilityLocked")]
        public BooleanValue TimeManagerVisibilityLocked { get; set; } = false;
    }
}
