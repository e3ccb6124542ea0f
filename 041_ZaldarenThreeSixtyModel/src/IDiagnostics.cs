/*
 * Diagnostic operations. Each Get call yields one area's data as a string, and the remaining calls
 * clear local caches chosen per cache type, delete logs, run a synchronization, read or clear
 * recent diagnostic log messages, and turn system network logging on or off or report whether it
 * is on.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Model
{
    public interface IDiagnostics
    {
        Task<string> GetAuthAsync();
        Task<string> GetReachCoursesAsync();
        Task<string> GetContentLibraryCharactersAsync();
        Task<string> GetContentLibraryTemplatesAsync();
        Task<string> GetReviewItemsAsync();
        Task<string> GetProductsAsync();
        Task<string> GetProductsStableAsync();
        Task<string> GetRemoteFeaturesAsync();
        Task<string> GetStockMediaAsync();
        Task<string> GetTeamTemplatesAsync();
        Task<string> GetTeamFoldersAsync();
        Task<string> GetTeamMediaFoldersAsync();
        Task<string> GetNotificationsAsync();
        /// <summary>
        /// The dictionary maps each cache type to a flag that says whether that cache is to be
        /// cleared.
        /// </summary>
        Task ClearLocalAssetsAsync(IDictionary<Caching.CacheType, bool> clearCacheOptions);
        Task<bool> DeleteLogsAsync();

        Task<string> SynchronizeAsync();
        Task<string> GetRecentDiagnosticLogMessagesAsync();
        Task ClearDiagnosticLogMessagesAsync();

        Task EnableSystemNetworkLoggingAsync();
        Task DisableSystemNetworkLoggingAsync();
        Task<bool> IsSystemNetworkLoggingEnabledAsync();
    }
}
