/*
 * Brings each review item's local thumbnail in line with the checksum recorded in the manifest.
 * For each meta it looks up the existing thumbnail asset. It hands that asset, the expected MD5
 * and a factory for a new thumbnail asset to the asset synchronizer.
 */
using System;
using System.Linq;
using Zaldaren.ThreeSixty.Model;
using System.Threading;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    internal sealed class ReviewItemsSynchronizer : Synchronizer
    {
        private readonly IManifest<IReviewItemMeta> reviewItemManifest;
        private readonly IReviewItemAssetFactory reviewItemAssetFactory;
        private readonly IAssetSynchronizer assetSynchronizer;

        public ReviewItemsSynchronizer(
            IManifest<IReviewItemMeta> reviewItemManifest,
            IReviewItemAssetFactory reviewItemAssetFactory,
            IAssetSynchronizer assetSynchronizer)
        {
            this.reviewItemManifest = reviewItemManifest;
            this.reviewItemAssetFactory = reviewItemAssetFactory;
            this.assetSynchronizer = assetSynchronizer;
        }

        protected override async Task SynchronizeCoreAsync(CancellationToken cancellationToken)
        {
            // All items sync concurrently. The task ends once every item finishes, and it
            // completes at once for an empty manifest.
            await Task.WhenAll(reviewItemManifest.Metas
                    .Select(UpdateReviewItemAsync)
                    .ToArray())
                .ConfigureAwait(false);
        }

        private Task UpdateReviewItemAsync(IReviewItemMeta reviewItemMeta)
        {
            var thumbnailAsset = reviewItemAssetFactory.LoadThumbnail(reviewItemMeta, true);
            // A missing local thumbnail is passed as an empty sequence rather than null.
            return assetSynchronizer.SynchronizeAsync(thumbnailAsset != null ? new[] { thumbnailAsset } : Enumerable.Empty<IAsset>(), reviewItemMeta.Thumbnail.Md5Checksum, () => reviewItemAssetFactory.CreateThumbnail(reviewItemMeta));
        }
    }
}
