/*
 * Remote diagnostics contract made of fetchers that return service data as strings, cache and log
 * clearing, synchronization, and a switch for system network logging. Every method returns void
 * and hands its outcome to the completion source argument. The non-generic source carries no
 * result value, while the generic ones carry a string or bool result.
 */
using System.Collections.Generic;
using Zaldaren.Caching;

namespace Zaldaren.ThreeSixty.Remoting.Model
{
    public interface IDiagnostics
    {
        void GetAuthAsync(MarshalableCompletionSource<string> marshalableCompletionSource);
        void GetReachCoursesAsync(MarshalableCompletionSource<string> marshalableCompletionSource);
        void GetContentLibraryCharactersAsync(MarshalableCompletionSource<string> marshalableCompletionSource);
        void GetContentLibraryTemplatesAsync(MarshalableCompletionSource<string> marshalableCompletionSource);
        void GetReviewItemsManifestAsync(MarshalableCompletionSource<string> marshalableCompletionSource);
        void GetProductsAsync(MarshalableCompletionSource<string> marshalableCompletionSource);
        void GetProductsStableAsync(MarshalableCompletionSource<string> marshalableCompletionSource);
        void GetRemoteFeaturesAsync(MarshalableCompletionSource<string> marshalableCompletionSource);
        void GetStockMediaAsync(MarshalableCompletionSource<string> marshalableCompletionSource);
        void GetTeamTemplatesAsync(MarshalableCompletionSource<string> marshalableCompletionSource);
        void GetTeamFoldersAsync(MarshalableCompletionSource<string> marshalableCompletionSource);
        void GetTeamMediaFoldersAsync(MarshalableCompletionSource<string> marshalableCompletionSource);
        void GetNotificationsAsync(MarshalableCompletionSource<string> marshalableCompletionSource);
        /// <summary>
        /// Takes a map from each cache type to a flag, so one call can choose which local caches to
        /// clear.
        /// </summary>
        void ClearLocalAssetsAsync(IDictionary<CacheType, bool> clearCacheOptions, MarshalableCompletionSource marshalableCompletionSource);
        /// <summary>
        /// Unlike the clear calls, log deletion reports a bool result.
        /// </summary>
        void DeleteLogsAsync(MarshalableCompletionSource<bool> marshalableCompletionSource);
        void SynchronizeAsync(MarshalableCompletionSource<string> marshalableCompletionSource);
        void GetRecentDiagnosticLogMessagesAsync(MarshalableCompletionSource<string> marshalableCompletionSource);
        void ClearDiagnosticLogMessagesAsync(MarshalableCompletionSource marshalableCompletionSource);
        /// <summary>
        /// The network-logging trio follows the same callback pattern even though the names lack
        /// the Async suffix, and the third method reports the current state as a bool.
        /// </summary>
        void EnableSystemNetworkLogging(MarshalableCompletionSource marshalableCompletionSource);
        void DisableSystemNetworkLogging(MarshalableCompletionSource marshalableCompletionSource);
        void IsSystemNetworkLoggingEnabled(MarshalableCompletionSource<bool> marshalableCompletionSource);
    }
}
