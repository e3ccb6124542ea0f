using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.IO;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Api.Internal.Clients
{
    /// <summary>
    /// Asks each service's status page. A service is down when its page says so or cannot be
    /// reached.
    /// </summary>
    internal sealed class StatusClient : IStatusClient
    {
        private readonly IClient client;
        private readonly IApiUris apiUris;
        private readonly ISerializer serializer = new RubyCaseJsonConvertSerializer();

        public StatusClient(IClient client, IApiUris apiUris)
        {
            this.client = client;
            this.apiUris = apiUris;
        }

        public Task<ConnectionStatus> GetThreeSixtyAsync() => GetAsync(apiUris.ThreeSixtyStatus);

        public Task<ConnectionStatus> GetZaldarenIdAsync() => GetAsync(apiUris.ZaldarenIdStatus);

        public Task<ConnectionStatus> GetReachAsync() => GetComponentAsync("reach");

        [Obsolete("Exists for backwards-compatibility with v360.1.9448-Stable and earlier. Use GetContentLibraryCharactersAsync or GetContentLibraryTemplatesAsync instead.")]
        public Task<ConnectionStatus> GetContentLibraryAsync() => GetAsync(apiUris.ContentLibraryStatus);

        public Task<ConnectionStatus> GetContentLibraryCharactersAsync() => GetAsync(apiUris.ContentLibraryCharactersStatus);

        public Task<ConnectionStatus> GetContentLibraryTemplatesAsync() => GetAsync(apiUris.ContentLibraryTemplatesStatus);

        public Task<ConnectionStatus> GetProductsAsync() => GetAsync(apiUris.ProductsStatus);

        public Task<ConnectionStatus> GetReviewAsync() => GetAsync(apiUris.ReviewStatus);

        public Task<ConnectionStatus> GetStockMediaAsync() => GetAsync(apiUris.StockMediaStatus);

        public Task<ConnectionStatus> GetTeamSlidesAsync() => GetAsync(apiUris.TeamSlidesStatus);

        public Task<ConnectionStatus> GetTeamMediaAsync() => GetComponentAsync("team-media");

        public Task<ConnectionStatus> GetTextToSpeechAsync() => GetAsync(apiUris.TextToSpeechStatus);

        public Task<ConnectionStatus> GetAiConnectAsync() => GetAsync(apiUris.AiConnectStatus);

        public Task<ConnectionStatus> GetImageGenerationAsync() => GetAsync(apiUris.ImageGenerationStatus);

        private async Task<ConnectionStatus> GetAsync(VersionedUri uri)
        {
            try
            {
                var response = await client.GetAsync<StatusResponse>(uri, serializer, CancellationToken.None).ConfigureAwait(false);
                return response.Value.ConnectionStatus;
            }
            catch (Zaldaren.ThreeSixty.Model.ClientException)
            {
                return ConnectionStatus.Down;
            }
        }

        /// <summary>
        /// Services without a status page of their own are read from their component of the 360
        /// status page; a component the page does not list counts as up, like an unknown status.
        /// </summary>
        private async Task<ConnectionStatus> GetComponentAsync(string componentName)
        {
            try
            {
                var response = await client.GetAsync<StatusResponse>(apiUris.ThreeSixtyStatus, serializer, CancellationToken.None).ConfigureAwait(false);
                var component = response.Value.Components?.FirstOrDefault(c => string.Equals(c.Name, componentName, StringComparison.OrdinalIgnoreCase));
                return component?.ConnectionStatus ?? ConnectionStatus.Up;
            }
            catch (Zaldaren.ThreeSixty.Model.ClientException)
            {
                return ConnectionStatus.Down;
            }
        }
    }
}
