/*
 * Exposes where a slide sits in both the project's scene order and the menu, through nullable
 * numbers, reference, title and ID strings, and flags for menu presence and inclusion.
 */
namespace ElbeLia.SlideNumbers
{
    /// <summary>
    /// Provides the numbering information of a slide within the project and the menu.
    /// </summary>
    public interface ISlideNumberingData
    {
        /// <summary>
        /// Every count and number here is a nullable int, so callers must handle null before doing
        /// arithmetic.
        /// </summary>
        int? MenuSectionNumber { get; }
        int? MenuSectionTotalSlides { get; }
        int? MenuSlideNumber { get; }
        int? MenuSlideNumberInSection { get; }
        string MenuSlideReference { get; }
        string MenuSlideTitle { get; }
        int? ProjectSceneNumber { get; }
        int? ProjectSceneSlideNumber { get; }
        int? ProjectSlideNumber { get; }
        string ProjectSlideReference { get; }
        string ProjectSlideTitle { get; }
        int? ProjectSceneTotalSlides { get; }
        bool SlideIsInMenu { get; }
        bool SlideIsIncluded { get; }
        string ProjectActivityId { get; }
        string SlideId { get; }
    }
}
