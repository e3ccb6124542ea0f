/*
 * Declares a team slides list item for a slide, which adds the id of its template.
 */
namespace Zaldaren.ContentLibrary.ViewModel.TeamSlides;

public interface ITeamSlideItem : ITeamSlidesItem
{
    string TemplateId { get; }
}
