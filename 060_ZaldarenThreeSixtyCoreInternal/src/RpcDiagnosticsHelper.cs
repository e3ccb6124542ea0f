/*
 * Runs diagnostics operations for the service. Each remote query is passed through the diagnostics
 * client, and its response is turned into a DiagnosticsResult. It also clears chosen local caches
 * and log files, runs every synchronizer together, and exposes the diagnostic log messages and the
 * system network logging switch. Every remote query goes through GetDiagnosticResultAsync, which
 * awaits the client call and passes the response fields to GetDiagnosticResult to map the status
 * code. Cache paths are built from the workspace root plus container names. The cache, log and
 * logging-switch methods do their work synchronously and return completed tasks.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Zaldaren.Caching;
using Zaldaren.Diagnostics;
using Zaldaren.Doubles.IO;
using Zaldaren.IO;
using Zaldaren.Resources.Properties;
using Zaldaren.ThreeSixty.Api;
using Zaldaren.ThreeSixty.Model;
using CacheType = Zaldaren.ThreeSixty.Model.CacheType;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    internal sealed class RpcDiagnosticsHelper : IRpcDiagnosticsHelper
    {
        private readonly IDiagnosticsClient diagnosticsClient;
        private readonly ILogsDirectory logsDirectory;
        private readonly IWorkspace workspace;
        private readonly IContainerNames containerNames;
        private readonly IWorkspaceCleaner workspaceCleaner;
        private readonly Zaldaren.Doubles.IEnvironment environment;
        private readonly Zaldaren.Doubles.IO.IFileSystem fileSystem;
        private readonly IDiagnosticsLogManager diagnosticsLogManager;
        /// <summary>
        /// SynchronizeAsync runs all of these at once. An empty collection makes WhenAll finish
        /// immediately, and the result stays 200.
        /// </summary>
        private readonly ICollection<ISynchronizer> synchronizers;
        private readonly ISystemNetworkLogging systemNetworkLogging;

        /// <summary>
        /// Folder under the local application data folder that ClearContentLibraryPersistentCache
        /// searches.
        /// </summary>
        private const string IsolatedStorageDirectoryName = "IsolatedStorage";
        /// <summary>
        /// ClearContentLibraryPersistentCache uses this and the 64 variant as directory-name search
        /// patterns below IsolatedStorage. Each name is cleaned in its own pass.
        /// </summary>
        private const string PersistentCacheStorageAreaName = "a43b09e9";
        private const string PersistentCacheStorageAreaName64 = "a64b09e9";

        public RpcDiagnosticsHelper(IDiagnosticsClient diagnosticsClient, ILogsDirectory logsDirectory,
            IWorkspace workspace, IContainerNames containerNames, IWorkspaceCleaner workspaceCleaner,
            Zaldaren.Doubles.IEnvironment environment, IFileSystem fileSystem,
            IDiagnosticsLogManager diagnosticsLogManager, ICollection<ISynchronizer> synchronizers,
            ISystemNetworkLogging systemNetworkLogging)
        {
            this.diagnosticsClient = diagnosticsClient;
            this.logsDirectory = logsDirectory;
            this.workspace = workspace;
            this.containerNames = containerNames;
            this.workspaceCleaner = workspaceCleaner;
            this.environment = environment;
            this.fileSystem = fileSystem;
            this.diagnosticsLogManager = diagnosticsLogManager;
            this.synchronizers = synchronizers;
            this.systemNetworkLogging = systemNetworkLogging;
        }

        /// <summary>
        /// Each query passes a lambda so that GetDiagnosticResultAsync starts the client call and
        /// maps its response in the same way for every endpoint.
        /// </summary>
        public Task<DiagnosticsResult> GetAuthAsync() => GetDiagnosticResultAsync(() => diagnosticsClient.GetAuthAsync());

        public Task<DiagnosticsResult> GetReachCoursesAsync() => GetDiagnosticResultAsync(() => diagnosticsClient.GetReachCoursesAsync());

        public Task<DiagnosticsResult> GetContentLibraryCharactersAsync() => GetDiagnosticResultAsync(() => diagnosticsClient.GetContentLibraryCharactersAsync());

        public Task<DiagnosticsResult> GetContentLibraryTemplatesAsync() => GetDiagnosticResultAsync(() => diagnosticsClient.GetContentLibraryTemplatesAsync());

        public Task<DiagnosticsResult> GetReviewItemsAsync() => GetDiagnosticResultAsync(() => diagnosticsClient.GetReviewItemsManifestAsync());

        public Task<DiagnosticsResult> GetProductsAsync() => GetDiagnosticResultAsync(() => diagnosticsClient.GetProductsAsync());

        public Task<DiagnosticsResult> GetProductsStableAsync() => GetDiagnosticResultAsync(() => diagnosticsClient.GetProductsStableAsync());

        public Task<DiagnosticsResult> GetRemoteFeaturesAsync() => GetDiagnosticResultAsync(() => diagnosticsClient.GetRemoteFeaturesAsync());

        public Task<DiagnosticsResult> GetStockMediaAsync() => GetDiagnosticResultAsync(() => diagnosticsClient.GetStockMediaAsync());

        public Task<DiagnosticsResult> GetTeamTemplatesAsync() => GetDiagnosticResultAsync(() => diagnosticsClient.GetTeamTemplatesAsync());

        public Task<DiagnosticsResult> GetNotificationsAsync() => GetDiagnosticResultAsync(() => diagnosticsClient.GetNotificationsAsync());

        public Task<DiagnosticsResult> GetTeamFoldersAsync()
        {
            return GetDiagnosticResultAsync(() => diagnosticsClient.GetTeamFoldersAsync());
        }

        public Task<DiagnosticsResult> GetTeamMediaFoldersAsync()
        {
            return GetDiagnosticResultAsync(() => diagnosticsClient.GetTeamMediaFoldersAsync());
        }
        
        public Task ClearLocalAssetsAsync(IDictionary<CacheType, bool> clearCacheOptions)
        {
            // Maps each cache kind to its clear action. Manifest kinds delete one file in the
            // manifests container, asset kinds clean a whole container folder, and ContentLibrary
            // sweeps the isolated storage cache.
            var clearCacheFuncs = new Dictionary<CacheType, Action>
            {
                { CacheType.CharactersManifest, () => DeleteManifest(containerNames.CharacterManifest) },
                { CacheType.TemplatesManifest, () => DeleteManifest(containerNames.TemplateManifest) },
                { CacheType.ReviewManifest, () => DeleteManifest(containerNames.ReviewManifest) },
                { CacheType.ProductsManifest, () => DeleteManifest(containerNames.ProductManifest) },
                { CacheType.TeamFoldersManifest, () => DeleteManifest(containerNames.TeamFolderManifest) },
                { CacheType.TeamTemplatesManifest, () => DeleteManifest(containerNames.TeamTemplateManifest) },
                { CacheType.NotificationManifest, () => DeleteManifest(containerNames.NotificationManifest) },
                { CacheType.CharacterAssets, () => ClearAssets(containerNames.ContentLibraryCharacters) },
                { CacheType.TemplateAssets, () => ClearAssets(containerNames.ContentLibraryTemplates) },
                { CacheType.ReviewAssets, () => ClearAssets(containerNames.Review) },
                { CacheType.TeamTemplateAssets, () => ClearAssets(containerNames.TeamTemplates) },
                { CacheType.ContentLibrary, ClearContentLibraryPersistentCache }
            };

            // Only options set to true run, in the order the dictionary enumerates them. A
            // CacheType with no entry in the table makes the indexer throw KeyNotFoundException
            // straight to the caller, not as a faulted task, and later options are not processed.
            foreach (var kv in clearCacheOptions.Where(kv => kv.Value))
            {
                clearCacheFuncs[kv.Key].Invoke();
            }
            return Task.FromResult(true);
        }

        public Task<bool> DeleteLogsAsync()
        {
            // Deletes only files matching *.log in the user log path and returns the boolean that
            // DeleteFiles reports.
            return Task.FromResult(fileSystem.DeleteFiles(logsDirectory.UserPath, "*.log"));
        }

        public Task<DesktopServiceDiagnosticInformation> GetServiceDiagnosticInformationAsync()
        {
            // The Process handle is disposed after its id has been copied into the result.
            using (var process = Process.GetCurrentProcess())
            {
                return Task.FromResult(new DesktopServiceDiagnosticInformation(process.Id));
            }
        }
        
        public async Task<DiagnosticsResult> SynchronizeAsync()
        {
            // All synchronizer calls start here, before the try, and run concurrently. Awaiting
            // WhenAll rethrows only one exception, which is why the catch reads the full set from
            // syncTask.Exception.
            var syncTask = Task.WhenAll(synchronizers.Select(sync => sync.SynchronizeAsync()));
            // Starts as a success with empty strings. Only the catch changes StatusCode and
            // ErrorMessage.
            var result = new DiagnosticsResult
            {
                StatusCode = 200,
                ApiUrl = string.Empty,
                ErrorMessage = string.Empty,
                RawJson = string.Empty
            };
            try
            {
                await syncTask.ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                // A faulted WhenAll holds every synchronizer failure in an AggregateException, and
                // Flatten unwraps nested aggregates so each failure is logged on its own. A
                // cancelled task has no Exception, so the caught exception is logged instead.
                if (syncTask.Exception != null)
                {
                    foreach (var exception in syncTask.Exception.Flatten().InnerExceptions)
                    {
                        await diagnosticsLogManager.LogSyncFailureAsync(exception.FullMessage()).ConfigureAwait(false);
                    }
                }
                else
                {
                    await diagnosticsLogManager.LogSyncFailureAsync(ex.FullMessage()).ConfigureAwait(false);
                }
                // Any failure, whether one or several, reports 500 with the localized sync error
                // text.
                result.StatusCode = 500;
                result.ErrorMessage = Zaldaren.Resources.Properties.Resources.CouldNotSyncWithZaldarenThreeSixty;
            }
            return result;
        }

        public Task<List<NetworkFailureLogMessage>> GetRecentDiagnosticLogMessagesAsync()
        {
            // ToList builds a new list, so a later ClearDiagnosticLogMessagesAsync does not empty
            // a list that was already returned.
            return Task.FromResult(diagnosticsLogManager.Messages.ToList());
        }

        public Task ClearDiagnosticLogMessagesAsync()
        {
            diagnosticsLogManager.ClearMessages();
            return Task.FromResult(true);
        }
        
        public Task EnableSystemNetworkLoggingAsync()
        {
            systemNetworkLogging.Enable();
            return Task.FromResult(true);
        }

        public Task DisableSystemNetworkLoggingAsync()
        {
            systemNetworkLogging.Disable();
            return Task.FromResult(true);
        }

        public Task<bool> IsSystemNetworkLoggingEnabledAsync()
        {
            return Task.FromResult(systemNetworkLogging.IsEnabled);
        }

        private static async Task<DiagnosticsResult> GetDiagnosticResultAsync(Func<Task<IDiagnosticJsonResponse<string>>> requestFunc)
        {
            // An exception thrown by the client call itself is not caught here and faults the
            // returned task. Failures reported through the response's Exception property are
            // mapped by GetDiagnosticResult.
            var result = await requestFunc().ConfigureAwait(false);
            return GetDiagnosticResult(result.StatusCode, result.Url, result.RawJson, result.Exception);
        }

        private static DiagnosticsResult GetDiagnosticResult(int statusCode, string apiUri, string rawJson, Exception exception = null)
        {
            var result = new DiagnosticsResult
            {
                StatusCode = statusCode,
                ApiUrl = apiUri,
                RawJson = rawJson,
                ErrorMessage = string.Empty
            };
            // With no exception, the server's status code, URL and raw JSON are returned unchanged
            // and ErrorMessage stays empty.
            if (exception == null) return result;
            result.ErrorMessage = exception.FullMessage();
            // An IOException whose message contains the ordinal marker becomes 401, and any other
            // IOException becomes 400. For example, a 500 response carrying an IOException without
            // the marker reports 400. Other exception types keep the original status, except
            // TaskCanceledException, which sets it to null.
            if (exception is IOException)
            {
                if (exception.Message.Contains("A2FC4263", StringComparison.Ordinal))
                {
                    result.StatusCode = 401;
                }
                else
                {
                    result.StatusCode = 400;
                    result.ErrorMessage = exception.FullMessage();
                }
            }
            else if (exception is TaskCanceledException)
            {
                result.StatusCode = null;
            }
            return result;
        }

        private void DeleteManifest(string manifestName)
        {
            // The path is the workspace root, then the manifests container, then the manifest file
            // name. Only that one file is deleted.
            fileSystem.FileDelete(System.IO.Path.Combine(workspace.RootPath, containerNames.ManifestsContainer,
                manifestName));
        }

        private void ClearAssets(string assetContainerName)
        {
            // Cleans the whole container folder under the workspace root through TryClean.
            workspaceCleaner.TryClean(System.IO.Path.Combine(workspace.RootPath, assetContainerName));
        }

        private void ClearContentLibraryPersistentCache()
        {
            // The search root is the IsolatedStorage folder inside the local application data
            // folder, as returned by the environment abstraction.
            var isolatedStorageDirectoryPath = System.IO.Path.Combine(environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), IsolatedStorageDirectoryName);

            // Searches recursively for directories matching the first storage area name and cleans
            // each match.
            foreach (var directory in fileSystem.DirectoryGetDirectories(isolatedStorageDirectoryPath, PersistentCacheStorageAreaName, SearchOption.AllDirectories))
            {
                workspaceCleaner.TryClean(directory);
            }

            // Second pass that repeats the search for the other storage area name.
            foreach (var directory in fileSystem.DirectoryGetDirectories(isolatedStorageDirectoryPath, PersistentCacheStorageAreaName64, SearchOption.AllDirectories))
            {
                workspaceCleaner.TryClean(directory);
            }
        }
    }

}
