/*
 * Contract for fetching a team's groups and users, finding one user, and giving the current user.
 */
using System.Threading.Tasks;

namespace ElbeLia.Subscription
{
    public interface ITeam
    {
        Task<Group[]> GetGroupsAsync();
        Task<User[]> GetUsersAsync();
        User FindUser(string userId);

        User CurrentUser { get; }
        Group EveryoneGroup { get; }
    }
}
