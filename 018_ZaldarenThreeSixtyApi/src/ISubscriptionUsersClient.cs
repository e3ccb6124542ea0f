/*
 * Fetches the subscription's user list and its primary admin, each with an optional cancellation
 * token.
 */
using Zaldaren.ThreeSixty.Model;
using System.Threading;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Api
{
    public interface ISubscriptionUsersClient
    {
        Task<SubscriptionUsersResponse> GetUsersAsync (CancellationToken cancellationToken = default);

        Task<SubscriptionUser> GetPrimaryAdminAsync (CancellationToken cancellationToken = default);
    }
}
