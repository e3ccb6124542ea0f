/*
 * Provides a workspace root under the system temp directory and, on construction, starts a
 * background clean of that root without waiting for it.
 */
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Core.Internal {
    internal sealed class TempDirectoryWorkspace : IWorkspace {
        private readonly IWorkspacePathSettings workspacePathSettings;
        /// <summary>
        /// Recomputed on each read from the settings, joined as
        /// GetTempPath()/ZaldarenFolderName/VersionedPathSegment/ApiCacheVersionFolderName.
        /// </summary>
        public string RootPath => System.IO.Path.Combine(System.IO.Path.GetTempPath(),
            workspacePathSettings.ZaldarenFolderName,
            workspacePathSettings.VersionedPathSegment,
            workspacePathSettings.ApiCacheVersionFolderName);

        public TempDirectoryWorkspace(IWorkspacePathSettings workspacePathSettings, IWorkspaceCleaner workspaceCleaner) {
            this.workspacePathSettings = workspacePathSettings;

            // Must come after the settings assignment, because the cleaning task reads RootPath;
            // the constructor returns before cleaning ends.
            TryCleanDirectoryAsync(workspaceCleaner).Forget();
        }

        private Task TryCleanDirectoryAsync(IWorkspaceCleaner directoryCleaner) {
            return Task.Run(() =>
            {
                directoryCleaner.TryClean(RootPath);
            });
        }
    }
}
