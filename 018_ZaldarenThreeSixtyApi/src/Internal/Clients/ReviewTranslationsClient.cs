using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Api.Internal.Clients
{
    /// <summary>
    /// Reads a review's translation change requests and posts back the ones applied.
    /// </summary>
    internal sealed class ReviewTranslationsClient : IReviewTranslationsClient
    {
        private readonly IAuthenticatedClient client;
        private readonly IApiUris apiUris;

        public ReviewTranslationsClient(IAuthenticatedClient client, IApiUris apiUris)
        {
            this.client = client;
            this.apiUris = apiUris;
        }

        public Task<IVersionedJsonResponse<string>> GetAsync(string version, IDictionary<string, string> parameters, CancellationToken? cancellationToken = default) =>
            new VersionedApiEndpoint(client, apiUris.ReviewTranslationChanges).GetAsync(version, parameters, cancellationToken);

        public Task<string> PostAsync(ObjectContentJson requestBodyJson, CancellationToken? cancellationToken = default) =>
            new VersionedApiEndpoint(client, apiUris.ReviewTranslationChangesApplied).PostAsync(requestBodyJson, cancellationToken);
    }
}
