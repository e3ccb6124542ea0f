/*
 * Declares a team member profile with a user id, a first name and a last name.
 */
namespace Zaldaren.ContentLibrary.ViewModel.TeamSlides
{
    public interface ITeamProfile
    {
        string UserId { get; }

        string FirstName { get; }

        string LastName { get; }
    }
}
