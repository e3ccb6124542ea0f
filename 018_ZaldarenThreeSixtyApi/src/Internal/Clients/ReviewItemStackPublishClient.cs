using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Api.Internal.Clients
{
    /// <summary>
    /// Creates review item stacks and reads a project's stacks, asking only for change requests
    /// newer than the ones already applied.
    /// </summary>
    internal sealed class ReviewItemStackPublishClient : IReviewItemStackPublishClient
    {
        private readonly IAuthenticatedClient client;
        private readonly IApiUris apiUris;

        public ReviewItemStackPublishClient(IAuthenticatedClient client, IApiUris apiUris)
        {
            this.client = client;
            this.apiUris = apiUris;
        }

        public Task<string> CreateAsync(ObjectContentJson contentJson) =>
            new VersionedApiEndpoint(client, apiUris.ReviewStacks).PostAsync(contentJson);

        public Task<IVersionedJsonResponse<string>> GetStacksAsync(GetItemStacksParameters parameters, CancellationToken cancellationToken = default)
        {
            var query = Parameters(parameters.LastAppliedChangeRequests);
            if (!string.IsNullOrWhiteSpace(parameters.ProductVersion))
            {
                query["productVersion"] = new[] { parameters.ProductVersion };
            }

            return new VersionedApiEndpoint(client, apiUris.ReviewStackItems).GetAsync(null, new ObjectId(parameters.ProjectId), query, cancellationToken);
        }

        public Task<IVersionedJsonResponse<string>> GetStacksAsync(ObjectId projectId, IDictionary<string, DateTime> lastAppliedChangeRequests) =>
            new VersionedApiEndpoint(client, apiUris.ReviewStackItems).GetAsync(null, projectId, Parameters(lastAppliedChangeRequests));

        /// <summary>
        /// One "key:time" value per applied change request, the time in UTC.
        /// </summary>
        private static Dictionary<string, string[]> Parameters(IDictionary<string, DateTime> lastAppliedChangeRequests) =>
            new Dictionary<string, string[]>
            {
                ["lastAppliedChangeRequests[]"] = (lastAppliedChangeRequests ?? new Dictionary<string, DateTime>())
                    .Select(pair => pair.Key + ":" + pair.Value.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ", System.Globalization.CultureInfo.InvariantCulture))
                    .ToArray()
            };
    }
}
