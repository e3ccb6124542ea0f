using System;
using System.Collections.Generic;
using Zaldaren.Caching;
using Zaldaren.ThreeSixty.Remoting.Model;

namespace Zaldaren.ThreeSixty.Remoting.Server.Internal
{
    /// <summary>
    /// The remoting face of the service's diagnostics: each call runs on the service and its answer
    /// goes back through the client's completion source.
    /// </summary>
    internal sealed class Diagnostics : MarshalByRefObject, Remoting.Model.IDiagnostics
    {
        private readonly ThreeSixty.Model.IDiagnostics diagnostics;

        public Diagnostics(ThreeSixty.Model.IDiagnostics diagnostics)
        {
            this.diagnostics = diagnostics;
        }

        public void GetAuthAsync(MarshalableCompletionSource<string> marshalableCompletionSource) => RemoteWorker.Run(diagnostics.GetAuthAsync, marshalableCompletionSource);

        public void GetReachCoursesAsync(MarshalableCompletionSource<string> marshalableCompletionSource) => RemoteWorker.Run(diagnostics.GetReachCoursesAsync, marshalableCompletionSource);

        public void GetContentLibraryCharactersAsync(MarshalableCompletionSource<string> marshalableCompletionSource) => RemoteWorker.Run(diagnostics.GetContentLibraryCharactersAsync, marshalableCompletionSource);

        public void GetContentLibraryTemplatesAsync(MarshalableCompletionSource<string> marshalableCompletionSource) => RemoteWorker.Run(diagnostics.GetContentLibraryTemplatesAsync, marshalableCompletionSource);

        public void GetReviewItemsManifestAsync(MarshalableCompletionSource<string> marshalableCompletionSource) => RemoteWorker.Run(diagnostics.GetReviewItemsAsync, marshalableCompletionSource);

        public void GetProductsAsync(MarshalableCompletionSource<string> marshalableCompletionSource) => RemoteWorker.Run(diagnostics.GetProductsAsync, marshalableCompletionSource);

        public void GetProductsStableAsync(MarshalableCompletionSource<string> marshalableCompletionSource) => RemoteWorker.Run(diagnostics.GetProductsStableAsync, marshalableCompletionSource);

        public void GetRemoteFeaturesAsync(MarshalableCompletionSource<string> marshalableCompletionSource) => RemoteWorker.Run(diagnostics.GetRemoteFeaturesAsync, marshalableCompletionSource);

        public void GetStockMediaAsync(MarshalableCompletionSource<string> marshalableCompletionSource) => RemoteWorker.Run(diagnostics.GetStockMediaAsync, marshalableCompletionSource);

        public void GetTeamTemplatesAsync(MarshalableCompletionSource<string> marshalableCompletionSource) => RemoteWorker.Run(diagnostics.GetTeamTemplatesAsync, marshalableCompletionSource);

        public void GetTeamFoldersAsync(MarshalableCompletionSource<string> marshalableCompletionSource) => RemoteWorker.Run(diagnostics.GetTeamFoldersAsync, marshalableCompletionSource);

        public void GetTeamMediaFoldersAsync(MarshalableCompletionSource<string> marshalableCompletionSource) => RemoteWorker.Run(diagnostics.GetTeamMediaFoldersAsync, marshalableCompletionSource);

        public void GetNotificationsAsync(MarshalableCompletionSource<string> marshalableCompletionSource) => RemoteWorker.Run(diagnostics.GetNotificationsAsync, marshalableCompletionSource);

        public void ClearLocalAssetsAsync(IDictionary<CacheType, bool> clearCacheOptions, MarshalableCompletionSource marshalableCompletionSource) =>
            RemoteWorker.Run(() => diagnostics.ClearLocalAssetsAsync(clearCacheOptions), marshalableCompletionSource);

        public void DeleteLogsAsync(MarshalableCompletionSource<bool> marshalableCompletionSource) => RemoteWorker.Run(diagnostics.DeleteLogsAsync, marshalableCompletionSource);

        public void SynchronizeAsync(MarshalableCompletionSource<string> marshalableCompletionSource) => RemoteWorker.Run(diagnostics.SynchronizeAsync, marshalableCompletionSource);

        public void GetRecentDiagnosticLogMessagesAsync(MarshalableCompletionSource<string> marshalableCompletionSource) => RemoteWorker.Run(diagnostics.GetRecentDiagnosticLogMessagesAsync, marshalableCompletionSource);

        public void ClearDiagnosticLogMessagesAsync(MarshalableCompletionSource marshalableCompletionSource) => RemoteWorker.Run(diagnostics.ClearDiagnosticLogMessagesAsync, marshalableCompletionSource);

        public void EnableSystemNetworkLogging(MarshalableCompletionSource marshalableCompletionSource) => RemoteWorker.Run(diagnostics.EnableSystemNetworkLoggingAsync, marshalableCompletionSource);

        public void DisableSystemNetworkLogging(MarshalableCompletionSource marshalableCompletionSource) => RemoteWorker.Run(diagnostics.DisableSystemNetworkLoggingAsync, marshalableCompletionSource);

        public void IsSystemNetworkLoggingEnabled(MarshalableCompletionSource<bool> marshalableCompletionSource) => RemoteWorker.Run(diagnostics.IsSystemNetworkLoggingEnabledAsync, marshalableCompletionSource);
    }
}
