/*
 * Places the API cache workspace under the user's local application data folder by joining the
 * configured folder name, versioned segment, cache folder and cache version folder in that order.
 * The path is recomputed on each read, so settings changes show up at once.
 */
using System;
using Zaldaren.ThreeSixty.Api;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    internal sealed class LocalAppDataDirectoryWorkspace : IWorkspace
    {
        private readonly IWorkspacePathSettings workspacePathSettings;

        public LocalAppDataDirectoryWorkspace(IWorkspacePathSettings workspacePathSettings)
        {
            this.workspacePathSettings = workspacePathSettings;
        }

        public string RootPath => System.IO.Path.Combine
        (
            System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData),
            this.workspacePathSettings.ZaldarenFolderName,
            this.workspacePathSettings.VersionedPathSegment,
            this.workspacePathSettings.ApiCacheFolderName,
            this.workspacePathSettings.ApiCacheVersionFolderName
        );
    }
}
