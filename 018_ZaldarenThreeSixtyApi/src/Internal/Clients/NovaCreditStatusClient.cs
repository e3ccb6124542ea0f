using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.IO;
using Newtonsoft.Json.Linq;
using Serilog;
using Zaldaren.Configuration.Subscriptions;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Model.NovaCredits;

namespace Zaldaren.ThreeSixty.Api.Internal.Clients
{
    /// <summary>
    /// Reads the subscription's credit status as the server reports it; with no answer it is
    /// Offline and not fetched.
    /// </summary>
    internal sealed class NovaCreditStatusClient : INovaCreditStatusClient
    {
        private readonly IAuthenticatedClient client;
        private readonly IApiUris apiUris;
        private readonly ILogger logger;

        public NovaCreditStatusClient(IAuthenticatedClient client, IApiUris apiUris, ILogger logger)
        {
            this.client = client;
            this.apiUris = apiUris;
            this.logger = logger;
        }

        public async Task<NovaCreditStatusResult> GetNovaCreditStatusAsync(CancellationToken cancellationToken = default)
        {
            string rawJson;
            try
            {
                rawJson = (await client.GetAsync<string>(apiUris.NovaCredits, new DummySerializer(), cancellationToken).ConfigureAwait(false)).RawJson;
            }
            catch (HttpClientException ex)
            {
                logger.Warning(ex, "Credit status request failed");
                return NovaCreditStatusResult.Offline;
            }
            catch (HttpRequestException ex)
            {
                logger.Warning(ex, "Credit status request could not reach the server");
                return NovaCreditStatusResult.Offline;
            }

            var value = (string)JObject.Parse(rawJson)["status"];
            if (!ApiStringValues.TryParse(value, out NovaCreditStatus status))
            {
                throw new UnknownNovaCreditStatusException(value);
            }

            return new NovaCreditStatusResult { Status = status, WasFetched = true };
        }
    }
}
