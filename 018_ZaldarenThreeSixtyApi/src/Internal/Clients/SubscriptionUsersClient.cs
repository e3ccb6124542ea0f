using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.IO;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Api.Internal.Clients
{
    /// <summary>
    /// Lists the users of the signed-in user's subscription.
    /// </summary>
    internal sealed class SubscriptionUsersClient : ISubscriptionUsersClient
    {
        private const string PrimaryAdminPermission = "primary_admin";

        private readonly IAuthenticatedClient client;
        private readonly IApiUris apiUris;
        private readonly ISerializer serializer = new RubyCaseJsonConvertSerializer();

        public SubscriptionUsersClient(IAuthenticatedClient client, IApiUris apiUris)
        {
            this.client = client;
            this.apiUris = apiUris;
        }

        public async Task<SubscriptionUsersResponse> GetUsersAsync(CancellationToken cancellationToken = default)
        {
            var response = await client.GetAsync<SubscriptionUsersResponse>(apiUris.SubscriptionUsers, serializer, cancellationToken).ConfigureAwait(false);
            return response.Value;
        }

        /// <summary>
        /// The user holding the primary admin permission, or null when the list names none.
        /// </summary>
        public async Task<SubscriptionUser> GetPrimaryAdminAsync(CancellationToken cancellationToken = default)
        {
            var users = await GetUsersAsync(cancellationToken).ConfigureAwait(false);
            return users?.Results?.Users?.FirstOrDefault(user => user.Permissions?.Contains(PrimaryAdminPermission) == true);
        }
    }
}
