using System;
using System.Threading.Tasks;
using Zaldaren.ThreeSixty.Api;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    /// <summary>
    /// Each connection check asks the status client about the matching service.
    /// </summary>
    internal sealed class Connection : IConnection
    {
        private readonly IStatusClient statusClient;

        public Connection(IStatusClient statusClient)
        {
            this.statusClient = statusClient;
        }

        public Task<ConnectionStatus> CheckZaldarenIdStatusAsync() => statusClient.GetZaldarenIdAsync();

        public Task<ConnectionStatus> CheckReachStatusAsync() => statusClient.GetReachAsync();

        [Obsolete("Exists for backwards-compatibility with v360.1.9448-Stable and earlier. Use CheckContentLibraryCharactersStatusAsync or CheckContentLibraryTemplatesStatusAsync instead.")]
        public Task<ConnectionStatus> CheckContentLibraryStatusAsync() => statusClient.GetContentLibraryAsync();

        public Task<ConnectionStatus> CheckContentLibraryCharactersStatusAsync() => statusClient.GetContentLibraryCharactersAsync();

        public Task<ConnectionStatus> CheckContentLibraryTemplatesStatusAsync() => statusClient.GetContentLibraryTemplatesAsync();

        public Task<ConnectionStatus> CheckProductsStatusAsync() => statusClient.GetProductsAsync();

        public Task<ConnectionStatus> CheckReviewStatusAsync() => statusClient.GetReviewAsync();

        public Task<ConnectionStatus> CheckStockMediaStatusAsync() => statusClient.GetStockMediaAsync();

        public Task<ConnectionStatus> CheckTeamMediaStatusAsync() => statusClient.GetTeamMediaAsync();

        public Task<ConnectionStatus> CheckTeamSlidesStatusAsync() => statusClient.GetTeamSlidesAsync();

        public Task<ConnectionStatus> CheckTextToSpeechStatusAsync() => statusClient.GetTextToSpeechAsync();

        public Task<ConnectionStatus> CheckAiConnectStatusAsync() => statusClient.GetAiConnectAsync();

        public Task<ConnectionStatus> CheckImageGenerationStatusAsync() => statusClient.GetImageGenerationAsync();
    }
}
