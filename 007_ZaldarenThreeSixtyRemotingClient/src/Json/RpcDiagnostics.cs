namespace Zaldaren.ThreeSixty.Remoting.Client.Json
{
    using Zaldaren.ThreeSixty.Model;

    /// <summary>
    /// Runs diagnostics of the 360 services through the RPC client.
    /// </summary>
    /// <seealso cref="IDiagnostics" />
    internal class RpcDiagnostics : IDiagnostics
    {
        /// <summary>
        /// The helper
        /// </summary>
        private readonly IRpcDiagnosticsHelper helper;
        /// <summary>
        /// Each diagnostic result is turned into a JSON string with this serializer, so every
        /// string-returning member shares its naming convention; swapping the serializer changes
        /// the shape callers receive for all of them at once.
        /// </summary>
        private readonly IO.ISerializer serializer = new IO.RubyCaseJsonConvertSerializer();

        /// <summary>
        /// Initializes a new instance of the <see cref="RpcDiagnostics" /> class.
        /// </summary>
        /// <param name="client">The client.</param>
        public RpcDiagnostics(RpcClient client)
        {
            // The helper is obtained once from the client and kept for the lifetime of this
            // object, so every member forwards over that same RPC proxy.
            this.helper = client.GetRpcImplementation<IRpcDiagnosticsHelper>();
        }

        #region IDiagnostics

        /// <summary>
        /// Gets the authentication asynchronous.
        /// </summary>
        /// <returns></returns>
        public async System.Threading.Tasks.Task<string> GetAuthAsync()
        {
            // ConfigureAwait(false) lets serialization run on whatever thread completes the RPC
            // call rather than the caller's context, which avoids a deadlock if a caller blocks on
            // the task from a UI thread.
            return this.serializer.Serialize(await this.helper.GetAuthAsync().ConfigureAwait(false));
        }

        /// <summary>
        /// Gets the reach courses asynchronous.
        /// </summary>
        /// <returns></returns>
        public async System.Threading.Tasks.Task<string> GetReachCoursesAsync()
        {
            // Same pattern as the other Get members: await the remote result, then serialize it
            // locally, so the host process never sees the JSON naming rules.
            return this.serializer.Serialize(await this.helper.GetReachCoursesAsync().ConfigureAwait(false));
        }

        /// <summary>
        /// Gets the content library characters asynchronous.
        /// </summary>
        /// <returns></returns>
        public async System.Threading.Tasks.Task<string> GetContentLibraryCharactersAsync()
        {
            return this.serializer.Serialize(await this.helper.GetContentLibraryCharactersAsync().ConfigureAwait(false));
        }

        /// <summary>
        /// Gets the content library template asynchronous.
        /// </summary>
        /// <returns></returns>
        public async System.Threading.Tasks.Task<string> GetContentLibraryTemplatesAsync()
        {
            return this.serializer.Serialize(await this.helper.GetContentLibraryTemplatesAsync().ConfigureAwait(false));
        }

        /// <summary>
        /// Gets the review items asynchronous.
        /// </summary>
        /// <returns></returns>
        public async System.Threading.Tasks.Task<string> GetReviewItemsAsync()
        {
            return this.serializer.Serialize(await this.helper.GetReviewItemsAsync().ConfigureAwait(false));
        }

        /// <summary>
        /// Gets the products asynchronous.
        /// </summary>
        /// <returns></returns>
        public async System.Threading.Tasks.Task<string> GetProductsAsync()
        {
            return this.serializer.Serialize(await this.helper.GetProductsAsync().ConfigureAwait(false));
        }

        /// <summary>
        /// Gets the products stable asynchronous.
        /// </summary>
        /// <returns></returns>
        public async System.Threading.Tasks.Task<string> GetProductsStableAsync()
        {
            return this.serializer.Serialize(await this.helper.GetProductsStableAsync().ConfigureAwait(false));
        }

        /// <summary>
        /// Gets the remote features asynchronous.
        /// </summary>
        /// <returns></returns>
        public async System.Threading.Tasks.Task<string> GetRemoteFeaturesAsync()
        {
            return this.serializer.Serialize(await this.helper.GetRemoteFeaturesAsync().ConfigureAwait(false));
        }

        /// <summary>
        /// Gets the stock media asynchronous.
        /// </summary>
        /// <returns></returns>
        public async System.Threading.Tasks.Task<string> GetStockMediaAsync()
        {
            return this.serializer.Serialize(await this.helper.GetStockMediaAsync().ConfigureAwait(false));
        }

        /// <summary>
        /// Gets the team templates asynchronous.
        /// </summary>
        /// <returns></returns>
        public async System.Threading.Tasks.Task<string> GetTeamTemplatesAsync()
        {
            return this.serializer.Serialize(await this.helper.GetTeamTemplatesAsync().ConfigureAwait(false));
        }

        /// <summary>
        /// Gets the team folders asynchronous.
        /// </summary>
        /// <returns></returns>
        public async System.Threading.Tasks.Task<string> GetTeamFoldersAsync()
        {
            return this.serializer.Serialize(await this.helper.GetTeamFoldersAsync().ConfigureAwait(false));
        }

        /// <summary>
        /// Gets the team media folders asynchronous.
        /// </summary>
        /// <returns></returns>
        public async System.Threading.Tasks.Task<string> GetTeamMediaFoldersAsync()
        {
            return this.serializer.Serialize(await this.helper.GetTeamMediaFoldersAsync().ConfigureAwait(false));
        }

        /// <summary>
        /// Gets the notifications asynchronous.
        /// </summary>
        /// <returns></returns>
        public async System.Threading.Tasks.Task<string> GetNotificationsAsync()
        {
            return this.serializer.Serialize(await this.helper.GetNotificationsAsync().ConfigureAwait(false));
        }

        /// <summary>
        /// Clears the local assets asynchronous.
        /// </summary>
        /// <param name="clearCacheOptions">The clear cache options.</param>
        public System.Threading.Tasks.Task ClearLocalAssetsAsync(System.Collections.Generic.IDictionary<Caching.CacheType, bool> clearCacheOptions)
        {
            // The options dictionary is forwarded unchanged; which cache kinds are cleared, and
            // what a false or absent entry means, is decided by the helper.
            return this.helper.ClearLocalAssetsAsync(System.Linq.Enumerable.ToDictionary(clearCacheOptions, option => (CacheType)option.Key, option => option.Value));
        }

        /// <summary>
        /// Deletes the logs asynchronous.
        /// </summary>
        /// <returns></returns>
        public System.Threading.Tasks.Task<bool> DeleteLogsAsync()
        {
            // Returned directly without async, so any fault from the helper surfaces from the
            // returned task with no local wrapping.
            return this.helper.DeleteLogsAsync();
        }

        /// <summary>
        /// Synchronizes the asynchronous.
        /// </summary>
        public async System.Threading.Tasks.Task<string> SynchronizeAsync()
        {
            // Unlike the other forwarding calls, the outcome of synchronization comes back as
            // serialized JSON rather than a plain task.
            return this.serializer.Serialize(await this.helper.SynchronizeAsync().ConfigureAwait(false));
        }

        /// <summary>
        /// Gets the recent diagnostic log messages asynchronous.
        /// </summary>
        /// <returns></returns>
        public async System.Threading.Tasks.Task<string> GetRecentDiagnosticLogMessagesAsync()
        {
            return this.serializer.Serialize(await this.helper.GetRecentDiagnosticLogMessagesAsync().ConfigureAwait(false));
        }

        /// <summary>
        /// Clears the diagnostic log messages asynchronous.
        /// </summary>
        /// <returns></returns>
        public System.Threading.Tasks.Task ClearDiagnosticLogMessagesAsync()
        {
            // Clearing returns only a task; callers that want to confirm the result can read the
            // messages again afterwards.
            return this.helper.ClearDiagnosticLogMessagesAsync();
        }

        /// <summary>
        /// Enables the system network logging.
        /// </summary>
        /// <returns></returns>
        public System.Threading.Tasks.Task EnableSystemNetworkLoggingAsync()
        {
            // Enabling, disabling and querying network logging are separate calls, so a state read
            // straight after a toggle relies on the helper having applied it.
            return this.helper.EnableSystemNetworkLoggingAsync();
        }

        /// <summary>
        /// Disables the system network logging.
        /// </summary>
        /// <returns></returns>
        public System.Threading.Tasks.Task DisableSystemNetworkLoggingAsync()
        {
            return this.helper.DisableSystemNetworkLoggingAsync();
        }

        /// <summary>
        /// Determines whether [is system network logging enabled].
        /// </summary>
        /// <returns></returns>
        public System.Threading.Tasks.Task<bool> IsSystemNetworkLoggingEnabledAsync()
        {
            return this.helper.IsSystemNetworkLoggingEnabledAsync();
        }

        #endregion
    }
}
