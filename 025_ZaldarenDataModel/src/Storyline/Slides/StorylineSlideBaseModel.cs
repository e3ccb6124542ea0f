/*
 * Base class for storyline slides. It adds advance mode (default ByUser), link type (default
 * none), and the showInReview and includeInSlideCounts flags (both true) to SlideModel. Message
 * and zoom-pan slides derive from it, and through the zoom-pan slide so do recording, video and
 * question bank slides.
 */
using Zaldaren.DataModel.Design.Slides;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Storyline.Slides
{
    [Schema("exSld")]
    public class StorylineSlideBaseModel : SlideModel
    {

        /// <summary>
        /// Marked NotRequired and given no initializer, so it starts as null, unlike every other
        /// attribute in this class, which has a default value.
        /// </summary>
        [Schema("contentLibraryTemplateId")]
        [NotRequired]
        public StringValue ContentLibraryTemplateId { get; set; }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<StorylineSlideBaseModel>(deep);
        }

        /// <summary>
        /// Attribute: advMode
        /// </summary>
        [Schema("advMode")]
        public EnumValue<AdvanceMode> AdvanceMode { get; set; } = DataModel.Enums.AdvanceMode.ByUser;

        /// <summary>
        /// Attribute: linkType
        /// </summary>
        [Schema("linkType")]
        public EnumValue<GridListItemLinkType> LinkType { get; set; } = GridListItemLinkType.none;

        /// <summary>
        /// Attribute: showInReview
        /// </summary>
        [Schema("showInReview")]
        public BooleanValue ShowInReview { get; set; } = true;

        /// <summary>
        /// Attribute: includeInSlideCounts
        /// </summary>
        [Schema("includeInSlideCounts")]
        public BooleanValue IncludeInSlideCounts { get; set; } = true;

    }
}
