/*
 * Hands out IAssetDownloader instances built from an API download factory and a limit on active
 * downloads.
 */
using System.Collections.Concurrent;
using Zaldaren.ThreeSixty.Api;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    internal sealed class AssetDownloaderFactory : IAssetDownloaderFactory
    {
        public IAssetDownloader Create(IApiAssetDownloadFactory apiAssetDownloadFactory, int maximumActiveDownloads)
        {
            // Both arguments pass straight through with no checks here, including a zero or
            // negative limit.
            return new AssetDownloader(apiAssetDownloadFactory, maximumActiveDownloads);
        }
    }
}
