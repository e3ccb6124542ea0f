/*
 * Checks the connection state of separate back-end services one at a time. Each check takes no
 * arguments and asynchronously yields a ConnectionStatus for its own service.
 */
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Model
{
    public interface IConnection
    {
        Task<ConnectionStatus> CheckZaldarenIdStatusAsync();
        Task<ConnectionStatus> CheckReachStatusAsync();

        /// <summary>
        /// Marked obsolete; the character and template checks below split this combined
        /// content-library check in two.
        /// </summary>
        [System.Obsolete("Exists for backwards-compatibility with v360.1.9448-Stable and earlier. Use CheckContentLibraryCharactersStatusAsync or CheckContentLibraryTemplatesStatusAsync instead.")]
        Task<ConnectionStatus> CheckContentLibraryStatusAsync();

        Task<ConnectionStatus> CheckContentLibraryCharactersStatusAsync();

        Task<ConnectionStatus> CheckContentLibraryTemplatesStatusAsync();

        Task<ConnectionStatus> CheckProductsStatusAsync();
        Task<ConnectionStatus> CheckReviewStatusAsync();
        Task<ConnectionStatus> CheckStockMediaStatusAsync();
        Task<ConnectionStatus> CheckTeamMediaStatusAsync();
        Task<ConnectionStatus> CheckTeamSlidesStatusAsync();
        Task<ConnectionStatus> CheckTextToSpeechStatusAsync();
        Task<ConnectionStatus> CheckAiConnectStatusAsync();
        Task<ConnectionStatus> CheckImageGenerationStatusAsync();
    }
}
