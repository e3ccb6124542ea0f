/*
 * Tracks package downloads by turning each package meta into a downloadable asset through the
 * package asset factory and passing it to the shared asset downloader. Lookups scan the
 * downloader's pending queue first and then its active set. Each download's asset is matched
 * against a freshly built asset for the meta through the factory's AreMatch.
 */
using System;
using System.Linq;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    internal sealed class PackageDownloader<T>: IPackageDownloader<T>
        where T: IPackageMeta
    {
        private readonly IPackageAssetFactory<T> packageAssetFactory;
        private readonly IAssetDownloader assetDownloader;

        /// <summary>
        /// Subscriptions go straight onto the wrapped downloader's event, so this class keeps no
        /// handler list of its own.
        /// </summary>
        public event EventHandler<EventArgs<IAssetDownload>> AssetDownloadCreated
        {
            add => assetDownloader.AssetDownloadCreated += value;
            remove => assetDownloader.AssetDownloadCreated -= value;
        }

        public PackageDownloader
        (
            IPackageAssetFactory<T> packageAssetFactory, 
            IAssetDownloader assetDownloader
        )
        {
            this.packageAssetFactory = packageAssetFactory;
            this.assetDownloader = assetDownloader;
        }

        public bool IsDownloading(T packageMeta)
        {
            // A meta counts as downloading while its download is queued or running, and each
            // candidate download builds a new asset for the comparison.
            return assetDownloader.PendingDownloads.Any(pendingDownload => IsMatch(packageMeta, pendingDownload)) ||
                   assetDownloader.ActiveDownloads.Any( activeDownload => IsMatch(packageMeta, activeDownload));
        }

        public IAssetDownload Create(T packageMeta)
        {
            // Without an explicit type, downloads are created as Foreground.
            return assetDownloader.Create(CreateDownloadableAsset(packageMeta), AssetDownloadType.Foreground);
        }
        
        public IAssetDownload Create(T packageMeta, AssetDownloadType assetDownloadType)
        {
            return assetDownloader.Create(CreateDownloadableAsset(packageMeta), assetDownloadType);
        }
        
        public IAssetDownload? Get(T packageMeta)
        {
            IAssetDownload? assetDownload = assetDownloader.PendingDownloads
                .FirstOrDefault(pendingDownload => IsMatch(packageMeta, pendingDownload));
            
            // A pending match wins over an active one for the same meta.
            if (assetDownload is not null) return assetDownload;
            
            assetDownload = assetDownloader.ActiveDownloads
                .FirstOrDefault(pendingDownload => IsMatch(packageMeta,pendingDownload));
            
            return assetDownload;
        }

        private bool IsMatch(T packageMeta, IAssetDownload assetDownload)
        {
            return packageAssetFactory.AreMatch(assetDownload.Asset, CreateDownloadableAsset(packageMeta));
        }
  
        private IDownloadableAsset CreateDownloadableAsset(T packageMeta)
        {
            return packageAssetFactory.CreatePackage(packageMeta);
        }
    }
}
