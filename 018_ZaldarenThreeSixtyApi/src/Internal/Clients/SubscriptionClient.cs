using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.IO;

namespace Zaldaren.ThreeSixty.Api.Internal.Clients
{
    /// <summary>
    /// Reads the signed-in user's subscription as raw JSON. The subscription and user ids are set
    /// by the sign-in once they are known; a set subscription id addresses that subscription, and
    /// a set user id asks for it as seen by that user.
    /// </summary>
    internal sealed class SubscriptionClient : ISubscriptionClient
    {
        private readonly IAuthenticatedClient client;
        private readonly IApiUris apiUris;
        private readonly ISerializer serializer = new DummySerializer();

        public SubscriptionClient(IAuthenticatedClient client, IApiUris apiUris)
        {
            this.client = client;
            this.apiUris = apiUris;
        }

        public string SubscriptionId { get; set; }

        public string UserId { get; set; }

        public string AuthenticatedUserId { get; set; }

        public byte ApiVersion => apiUris.Subscriptions.ApiVersion;

        public async Task<IJsonResponse<string>> GetAsync()
        {
            var uri = string.IsNullOrEmpty(SubscriptionId) ? apiUris.Subscriptions : apiUris.Subscriptions.Append(SubscriptionId);
            var parameters = new Dictionary<string, string>();
            if (!string.IsNullOrEmpty(UserId))
            {
                parameters.Add("user_id", UserId);
            }

            return await client.GetAsync<string>(uri, serializer, parameters, CancellationToken.None).ConfigureAwait(false);
        }
    }
}
