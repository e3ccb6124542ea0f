using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    /// <summary>
    /// The diagnostics as the remoting clients call them: the answers of the JSON-RPC diagnostics
    /// helper, each service's raw JSON, or the helper's result serialized.
    /// </summary>
    internal sealed class Diagnostics : IDiagnostics
    {
        private readonly IRpcDiagnosticsHelper helper;

        public Diagnostics(IRpcDiagnosticsHelper helper)
        {
            this.helper = helper;
        }

        public async Task<string> GetAuthAsync() => (await helper.GetAuthAsync().ConfigureAwait(false)).RawJson;

        public async Task<string> GetReachCoursesAsync() => (await helper.GetReachCoursesAsync().ConfigureAwait(false)).RawJson;

        public async Task<string> GetContentLibraryCharactersAsync() => (await helper.GetContentLibraryCharactersAsync().ConfigureAwait(false)).RawJson;

        public async Task<string> GetContentLibraryTemplatesAsync() => (await helper.GetContentLibraryTemplatesAsync().ConfigureAwait(false)).RawJson;

        public async Task<string> GetReviewItemsAsync() => (await helper.GetReviewItemsAsync().ConfigureAwait(false)).RawJson;

        public async Task<string> GetProductsAsync() => (await helper.GetProductsAsync().ConfigureAwait(false)).RawJson;

        public async Task<string> GetProductsStableAsync() => (await helper.GetProductsStableAsync().ConfigureAwait(false)).RawJson;

        public async Task<string> GetRemoteFeaturesAsync() => (await helper.GetRemoteFeaturesAsync().ConfigureAwait(false)).RawJson;

        public async Task<string> GetStockMediaAsync() => (await helper.GetStockMediaAsync().ConfigureAwait(false)).RawJson;

        public async Task<string> GetTeamTemplatesAsync() => (await helper.GetTeamTemplatesAsync().ConfigureAwait(false)).RawJson;

        public async Task<string> GetTeamFoldersAsync() => (await helper.GetTeamFoldersAsync().ConfigureAwait(false)).RawJson;

        public async Task<string> GetTeamMediaFoldersAsync() => (await helper.GetTeamMediaFoldersAsync().ConfigureAwait(false)).RawJson;

        public async Task<string> GetNotificationsAsync() => (await helper.GetNotificationsAsync().ConfigureAwait(false)).RawJson;

        public Task ClearLocalAssetsAsync(IDictionary<Zaldaren.Caching.CacheType, bool> clearCacheOptions)
        {
            return helper.ClearLocalAssetsAsync(clearCacheOptions.ToDictionary(option => (CacheType)option.Key, option => option.Value));
        }

        public Task<bool> DeleteLogsAsync() => helper.DeleteLogsAsync();

        public async Task<string> SynchronizeAsync() => JsonConvert.SerializeObject(await helper.SynchronizeAsync().ConfigureAwait(false));

        public async Task<string> GetRecentDiagnosticLogMessagesAsync() => JsonConvert.SerializeObject(await helper.GetRecentDiagnosticLogMessagesAsync().ConfigureAwait(false));

        public Task ClearDiagnosticLogMessagesAsync() => helper.ClearDiagnosticLogMessagesAsync();

        public Task EnableSystemNetworkLoggingAsync() => helper.EnableSystemNetworkLoggingAsync();

        public Task DisableSystemNetworkLoggingAsync() => helper.DisableSystemNetworkLoggingAsync();

        public Task<bool> IsSystemNetworkLoggingEnabledAsync() => helper.IsSystemNetworkLoggingEnabledAsync();
    }
}
