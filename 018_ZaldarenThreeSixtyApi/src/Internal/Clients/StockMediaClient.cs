using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.IO;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Api.Internal.Clients
{
    /// <summary>
    /// Searches stock media through the signed-in client: one page of results for a search text
    /// and media type.
    /// </summary>
    internal sealed class StockMediaClient : IStockMediaClient
    {
        private readonly IAuthenticatedClient client;
        private readonly IApiUris apiUris;
        private readonly ISerializer serializer = new RubyCaseJsonConvertSerializer();

        public StockMediaClient(IAuthenticatedClient client, IApiUris apiUris)
        {
            this.client = client;
            this.apiUris = apiUris;
        }

        public byte ApiVersion => apiUris.StockMedia.ApiVersion;

        /// <summary>
        /// A search needs its text and type, so the call without them is not supported.
        /// </summary>
        public Task<IJsonResponse<IStockMediaSearchResponse>> GetAsync() => throw new NotSupportedException();

        public async Task<IJsonResponse<IStockMediaSearchResponse>> GetAsync(string searchText, StockMediaType stockMediaType, int page, CancellationToken cancellationToken)
        {
            var parameters = new Dictionary<string, string>
            {
                { "query", searchText },
                { "type", stockMediaType.ToString().ToLowerInvariant() },
                { "page", page.ToString(System.Globalization.CultureInfo.InvariantCulture) }
            };

            return await client.GetAsync<StockMediaSearchResponse>(apiUris.StockMedia, serializer, parameters, cancellationToken).ConfigureAwait(false);
        }
    }
}
