/*
 * Declares read-only string settings, folder names and a path segment, whose values implementers
 * supply.
 */
using Autofac;
using Autofac.Core;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    internal interface IWorkspacePathSettings
    {
        string ApiCacheFolderName { get; }
        string ApiCacheVersionFolderName { get; }
        string ZaldarenFolderName {  get; }
        /// <summary>
        /// Internal, so only this assembly can implement or consume it.
        /// </summary>
        string VersionedPathSegment { get; }
    }
}
