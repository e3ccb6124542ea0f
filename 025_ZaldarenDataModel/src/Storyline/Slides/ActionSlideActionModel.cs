/*
 * Ties a recorded action to a slide, together with the sub-frame guid and the start and end frames
 * it spans. Both frames default to -1 and the guid defaults to Guid.Empty.
 */
using Zaldaren.DataModel.Design;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.DataModel.Storyline.Recording.Actions;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Storyline.Slides
{
    [Schema("action")]
    [ChildElementInfo(typeof(StorylineRecordingSlidePropertiesCreateSizeModel))]
    public sealed class ActionSlideActionModel : ModelCompositeElement
    {
        [IgnoreValidation]
        public ActionBaseModel Action
        {
            // Searches by the base type, so a child of any ActionBaseModel subclass is returned.
            get { return FindElementOfType<ActionBaseModel>(); }
            set
            {
                // The old action is removed before the new one is appended, so the getter's type
                // search then finds the new value and not the old one.
                var existing = FindElementOfType<ActionBaseModel>();
                RemoveChild(existing);
                AppendChild(value);
            }
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<ActionSlideActionModel>(deep);
        }

        [Schema("subG")]
        public GuidValue SubFrameGuid { get; set; } = System.Guid.Empty;

        [Schema("start")]
        public Int32Value StartFrame { get; set; } = -1;

        [Schema("end")]
        public Int32Value EndFrame { get; set; } = -1;
    }
}
