using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Serilog;
using Zaldaren.Configuration;
using Zaldaren.IO;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Model.SharedLabs;

namespace Zaldaren.ThreeSixty.Api.Internal.Clients
{
    /// <summary>
    /// Reads the labs on offer and the ones the user has switched on, and switches one lab.
    /// </summary>
    internal sealed class SharedLabsClient : ISharedLabsClient
    {
        private readonly IAuthenticatedClient client;
        private readonly IApiUris apiUris;
        private readonly ILogger logger;
        private readonly ISerializer serializer = new RubyCaseJsonConvertSerializer();

        public SharedLabsClient(IAuthenticatedClient client, IApiUris apiUris, ILogger logger)
        {
            this.client = client;
            this.apiUris = apiUris;
            this.logger = logger;
        }

        public async Task<SharedLabsFetchResult> GetSharedLabsAsync(CancellationToken cancellationToken = default)
        {
            try
            {
                var labs = await client.GetAsync<string>(apiUris.Labs, new DummySerializer(), cancellationToken).ConfigureAwait(false);
                var enabled = await client.GetAsync<EnabledLabsResponseBody>(apiUris.UserLabs, serializer, cancellationToken).ConfigureAwait(false);

                var entries = JToken.Parse(labs.RawJson) is JObject body ? body["labs"] as JArray : JArray.Parse(labs.RawJson);
                return new SharedLabsFetchResult
                {
                    WasFetched = true,
                    Entries = (entries ?? new JArray()).Select(entry => new SharedLabsEntry { Key = (string)entry["key"] ?? string.Empty, Link = (string)entry["link"] ?? string.Empty }).ToList(),
                    EnabledKeys = enabled.Value?.Flags?.ToList() ?? new System.Collections.Generic.List<string>(),
                };
            }
            catch (HttpClientException ex)
            {
                logger.Warning(ex, "Labs request failed");
                return SharedLabsFetchResult.NotFetched;
            }
            catch (HttpRequestException ex)
            {
                logger.Warning(ex, "Labs request could not reach the server");
                return SharedLabsFetchResult.NotFetched;
            }
        }

        public async Task<SharedLabsUpdateResult> SetSharedLabsFeatureEnabledAsync(string labsKey, bool isEnabled, CancellationToken cancellationToken = default)
        {
            try
            {
                await client.PutAsync<JToken>(apiUris.UserLabs.Append(labsKey), new UpdateLabsFlagRequestBody(isEnabled), serializer, cancellationToken).ConfigureAwait(false);
                return SharedLabsUpdateResult.Updated;
            }
            catch (HttpClientException ex) when (ex.IsNotFound)
            {
                return SharedLabsUpdateResult.NotOffered;
            }
            catch (HttpClientException ex) when (ex.IsUnauthorizedOrForbidden)
            {
                return SharedLabsUpdateResult.NotAllowed;
            }
            catch (HttpRequestException ex)
            {
                logger.Warning(ex, "Labs update could not reach the server");
                return SharedLabsUpdateResult.Offline;
            }
        }
    }
}
