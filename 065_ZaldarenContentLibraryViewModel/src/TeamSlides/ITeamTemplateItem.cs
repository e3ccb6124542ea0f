/*
 * Declares a team slides list item for a template, which adds its slide count.
 */
namespace Zaldaren.ContentLibrary.ViewModel.TeamSlides;

public interface ITeamTemplateItem : ITeamSlidesItem
{
    int SlideCount { get; }
}
