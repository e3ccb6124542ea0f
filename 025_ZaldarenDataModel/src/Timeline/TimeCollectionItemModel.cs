/*
 * Abstract base for timed collection items. It may hold a list of time layer contexts and an
 * extended-time list, both marked NotRequired, plus a type name that defaults to an empty string.
 */
using Zaldaren.DataModel.Design;
using Zaldaren.DataModel.SimpleTypes;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Timeline
{
    [ChildElementInfo(typeof(TimeLayerContextListModel))]
    [ChildElementInfo(typeof(ExtendedTimeListModel))]
    public abstract class TimeCollectionItemModel : TimeManagerCollectionItemModel
    {
        [NotRequired]
        public TimeLayerContextListModel TimeLayerContextList
        {
            get { return GetElement<TimeLayerContextListModel>(); }
            set { SetElement(value); }
        }

        [NotRequired]
        public ExtendedTimeListModel ExtendedTimeList
        {
            get { return GetElement<ExtendedTimeListModel>(); }
            set { SetElement(value); }
        }

        [Schema("typeName")]
        public StringValue TypeName { get; set; } = "";

        /// <summary>
        /// An ExtendedTimeListModel child counts as content only when it has children, so an empty
        /// list reports nothing to add. Every other child falls through to the base rule.
        /// </summary>
        protected override bool CanAddChildContent(ModelElement childElement, Zaldaren.Package.IModelWriter writer)
        {
            var extendedTimeList = childElement as ExtendedTimeListModel;
            if (extendedTimeList != null)
                return extendedTimeList.HasChildren;

            return base.CanAddChildContent(childElement, writer);
        }
    }
}
