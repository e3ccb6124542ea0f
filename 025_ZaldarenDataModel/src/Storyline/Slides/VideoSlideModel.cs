/*
 * Models a video slide: a recording slide with an endPos point child and attributes for the mouse
 * click, mouse display, animation, the action movie guid and the original background frame.
 * Through StorylineRecordingSlideModel it also has the recProps properties and the zoom-pan bounds
 * and timing.
 */
using System;
using Zaldaren.DataModel.SimpleModels;
using Zaldaren.DataModel.SimpleTypes;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Storyline.Slides
{
    /// <summary>
    /// PointModel subclass that differs from its base only by the endPos element name and its clone
    /// type.
    /// </summary>
    [Schema("endPos")]
    public sealed class VideoSlideEndPositionModel : PointModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<VideoSlideEndPositionModel>(deep);
        }
    }

    /// <summary>
    /// Defaults: mouseClk and showMse are false, showAni is true, actG is Guid.Empty and origBk is
    /// 0.
    /// </summary>
    [ChildElementInfo(typeof(VideoSlideEndPositionModel))]
    [Schema("vidSld")]
    public sealed class VideoSlideModel : StorylineRecordingSlideModel
    {
        /// <summary>
        /// Element: endPos
        /// </summary>
        public VideoSlideEndPositionModel EndPosition
        {
            get => GetElement<VideoSlideEndPositionModel>();
            set => SetElement(value);
        }


        /// <summary>
        /// Overrides CloneModel again so that cloning names VideoSlideModel rather than the
        /// recording slide type it inherits from.
        /// </summary>
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<VideoSlideModel>(deep);
        }

        /// <summary>
        /// Attribute: mouseClk
        /// </summary>
        [Schema("mouseClk")]
        public BooleanValue HasMouseCursorClick { get; set; } = false;

        /// <summary>
        /// Attribute: showMse
        /// </summary>
        [Schema("showMse")]
        public BooleanValue ShowMouseDuringVideo { get; set; } = false;

        /// <summary>
        /// Attribute: showAni
        /// </summary>
        [Schema("showAni")]
        public BooleanValue ShowAnimation { get; set; } = true;

        /// <summary>
        /// Attribute: actG
        /// </summary>
        [Schema("actG")]
        public GuidValue ActionMovieGuid { get; set; } = System.Guid.Empty;

        /// <summary>
        /// Attribute: origBk
        /// </summary>
        [Schema("origBk")]
        public Int32Value OriginalBackgroundImageFrame { get; set; } = 0;
    }
}
