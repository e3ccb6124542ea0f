/*
 * Models a recording slide: a zoom-pan storyline slide with a recProps element that describes its
 * recording. That element holds a createSz size child, a state number, the recording and
 * background picture guids, the frame used as background, and whether a user edited that frame.
 * VideoSlideModel derives from the slide class, so it shares this properties element.
 */
using System;
using Zaldaren.DataModel.SimpleModels;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.DataModel.Storyline.Timeline;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Storyline.Slides
{
    /// <summary>
    /// Not sealed, because VideoSlideModel extends it. The subclass overrides CloneModel again with
    /// its own type.
    /// </summary>
    [ChildElementInfo(typeof(StorylineRecordingSlidePropertiesModel))]
    [Schema("recSld")]
    public class StorylineRecordingSlideModel : StorylineZoomPanSlideBaseModel
    {
        /// <summary>
        /// Element: recProps
        /// </summary>
        public  StorylineRecordingSlidePropertiesModel Properties
        {
            get => GetElement<StorylineRecordingSlidePropertiesModel>();
            set => SetElement(value);
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<StorylineRecordingSlideModel>(deep);
        }
    }

    /// <summary>
    /// Shares the createSz element name with FlashbackVideoCreateSizeModel but is a distinct type,
    /// and it is declared only as a child of recProps.
    /// </summary>
    [Schema("createSz")]
    public sealed class StorylineRecordingSlidePropertiesCreateSizeModel : SizeModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<StorylineRecordingSlidePropertiesCreateSizeModel>(deep);
        }
    }

    /// <summary>
    /// Defaults: State is 0, recG and picG are Guid.Empty, backFrame is -1, and the user flag is
    /// false. VideoSlideModel keeps a separate origBk attribute that starts at 0.
    /// </summary>
    [ChildElementInfo(typeof(StorylineRecordingSlidePropertiesCreateSizeModel))]
    [Schema("recProps")]
    public sealed class StorylineRecordingSlidePropertiesModel : ModelCompositeElement
    {
        /// <summary>
        /// Element: createSz
        /// </summary>
        public  StorylineRecordingSlidePropertiesCreateSizeModel CreateSize
        {
            get => GetElement<StorylineRecordingSlidePropertiesCreateSizeModel>();
            set => SetElement(value);
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<StorylineRecordingSlidePropertiesModel>(deep);
        }

        /// <summary>
        /// Attribute: state
        /// </summary>
        [Schema("state")]
        public Int32Value State { get; set; } = 0;

        /// <summary>
        /// Attribute: recG
        /// </summary>
        [Schema("recG")]
        public GuidValue RecordingGuid { get; set; } = Guid.Empty;

        /// <summary>
        /// Attribute: backFrame
        /// </summary>
        [Schema("backFrame")]
        public Int32Value BackgroundImageFrame { get; set; } = -1;

        /// <summary>
        /// Attribute: picG
        /// </summary>
        [Schema("picG")]
        public GuidValue BackgroundPictureGuid { get; set; } = Guid.Empty;

        /// <summary>
        /// Attribute: user
        /// </summary>
        [Schema("user")]
        public BooleanValue BackgroundImageFrameEditedByUser { get; set; } = false;

    }
}
