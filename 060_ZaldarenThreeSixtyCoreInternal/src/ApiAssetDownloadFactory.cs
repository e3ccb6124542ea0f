using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    /// <summary>
    /// Makes downloads that store the asset in the given persistence, through the downloader the
    /// selector picks for it.
    /// </summary>
    internal sealed class ApiAssetDownloadFactory : IApiAssetDownloadFactory
    {
        private readonly IPersistence defaultPersistence;
        private readonly IDownloaderSelector downloaderSelector;

        public ApiAssetDownloadFactory(IPersistence defaultPersistence, IDownloaderSelector downloaderSelector)
        {
            this.defaultPersistence = defaultPersistence;
            this.downloaderSelector = downloaderSelector;
        }

        public IApiAssetDownload Create(IDownloadableAsset asset) => Create(asset, AssetDownloadType.Foreground);

        public IApiAssetDownload Create(IDownloadableAsset asset, AssetDownloadType assetDownloadType)
        {
            return new ApiAssetDownload(asset, assetDownloadType, defaultPersistence, downloaderSelector.Get(asset));
        }
    }
}
