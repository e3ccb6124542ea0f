using System.Threading;
using System.Threading.Tasks;
using Autofac.Features.Indexed;
using Zaldaren.Ioc;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    /// <summary>
    /// A thumbnail already in the local app-data store is used as it is; otherwise it is
    /// downloaded in the foreground and waited for.
    /// </summary>
    internal sealed class ThumbnailDownloader : IThumbnailDownloader
    {
        private readonly IAssetDownloader assetDownloader;
        private readonly IPersistence persistence;

        public ThumbnailDownloader(IAssetDownloader assetDownloader, IIndex<LocationKeys, IPersistence> persistences)
        {
            this.assetDownloader = assetDownloader;
            persistence = persistences[LocationKeys.LocalAppData];
        }

        public bool EnsureDownloaded(IDownloadableAsset asset)
        {
            return EnsureDownloadedAsync(asset, CancellationToken.None).GetAwaiter().GetResult();
        }

        public async Task<bool> EnsureDownloadedAsync(IDownloadableAsset asset, CancellationToken cancellationToken)
        {
            if (persistence.Exists(asset))
            {
                return true;
            }

            var download = assetDownloader.Create(asset, AssetDownloadType.Foreground);
            using (cancellationToken.Register(download.Cancel))
            {
                var result = await download.ExecuteTask.ConfigureAwait(false);
                return result.Status == DownloadResultStatus.Succeeded;
            }
        }
    }
}
