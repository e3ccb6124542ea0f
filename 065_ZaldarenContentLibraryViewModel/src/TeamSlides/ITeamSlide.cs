/*
 * Declares a team slide with its own id, a source id, a name and search text.
 */
namespace Zaldaren.ContentLibrary.ViewModel.TeamSlides;

public interface ITeamSlide
{
    string Id { get; }

    string SourceId { get; }

    string Name { get; }

    string SearchText { get; }
}
