using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    /// <summary>
    /// Keeps one stored copy of an asset, the one with the wanted checksum: when none of the
    /// stored copies has it, the asset is created (downloaded in the background or resized); once
    /// the wanted copy is there, the stale copies are deleted.
    /// </summary>
    internal sealed class AssetSynchronizer : IAssetSynchronizer
    {
        private readonly IPersistence persistence;
        private readonly IAssetDownloader assetDownloader;
        private readonly IAssetResizer assetResizer;

        public AssetSynchronizer(IPersistence persistence, IAssetDownloader assetDownloader, IAssetResizer assetResizer)
        {
            this.persistence = persistence;
            this.assetDownloader = assetDownloader;
            this.assetResizer = assetResizer;
        }

        public Task SynchronizeAsync(IEnumerable<IAsset> persistedAssets, string checksum, Func<IDownloadableAsset> createDownloadableAsset)
        {
            return SynchronizeAsync(persistedAssets, checksum, () => assetDownloader.Create(createDownloadableAsset(), AssetDownloadType.Background).ExecuteTask);
        }

        public Task SynchronizeAsync(IEnumerable<IAsset> persistedAssets, string checksum, Func<IResizeableAsset> createResizeableAsset)
        {
            return SynchronizeAsync(persistedAssets, checksum, () => assetResizer.CreateAsync(createResizeableAsset()));
        }

        private async Task SynchronizeAsync(IEnumerable<IAsset> persistedAssets, string checksum, Func<Task<DownloadResult>> createAsync)
        {
            var assets = persistedAssets.ToList();
            if (!assets.Any(asset => string.Equals(asset.Checksum, checksum, StringComparison.OrdinalIgnoreCase)))
            {
                var result = await createAsync().ConfigureAwait(false);
                if (result.Status != DownloadResultStatus.Succeeded)
                {
                    return;
                }
            }

            foreach (var stale in assets.Where(asset => !string.Equals(asset.Checksum, checksum, StringComparison.OrdinalIgnoreCase)))
            {
                persistence.Delete(stale);
            }
        }
    }
}
