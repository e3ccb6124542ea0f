/*
 * Represents a recorded action slide. It holds a required action child, two trigger children
 * marked NotRequired, and stored values for the original background frame, whether to show the
 * animation, and a hotspot guid. Each child property reads and replaces its child by type through
 * GetElement and SetElement.
 */
using Zaldaren.DataModel.Design;
using Zaldaren.DataModel.SimpleTypes;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Storyline.Slides
{
    [Schema("actSld")]
    [ChildElementInfo(typeof(ActionSlideActionModel))]
    [ChildElementInfo(typeof(ActionSlideShowAnimationTriggerModel))]
    [ChildElementInfo(typeof(ActionSlideDontShowAnimationTriggerModel))]
    public sealed class ActionSlideModel : StorylineRecordingSlideModel
    {
        public ActionSlideActionModel Action
        {
            get { return GetElement<ActionSlideActionModel>(); }
            set { SetElement(value); }
        }

        [NotRequired]
        public ActionSlideShowAnimationTriggerModel ShowAnimationTrigger
        {
            get { return GetElement<ActionSlideShowAnimationTriggerModel>(); }
            set { SetElement(value); }
        }

        [NotRequired]
        public ActionSlideDontShowAnimationTriggerModel DontShowAnimationTrigger
        {
            get { return GetElement<ActionSlideDontShowAnimationTriggerModel>(); }
            set { SetElement(value); }
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<ActionSlideModel>(deep);
        }

        /// <summary>
        /// Defaults to frame 0. ShowAnimation defaults to true and TryHotspotGuid defaults to
        /// Guid.Empty.
        /// </summary>
        [Schema("backFrame")]
        public Int32Value OriginalBackgroundImageFrame { get; set; } = 0;

        [Schema("showAni")]
        public BooleanValue ShowAnimation { get; set; } = true;

        [Schema("hotG")]
        public GuidValue TryHotspotGuid { get; set; } = System.Guid.Empty;
    }
}
