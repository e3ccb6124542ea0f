/*
 * Declares a team folder, which has an id and a name.
 */
namespace Zaldaren.ContentLibrary.ViewModel.TeamSlides;

public interface ITeamFolder
{
    string Id { get; }

    string Name { get; }
}
