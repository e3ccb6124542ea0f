/*
 * Builds and loads review item thumbnails. Each path is the review container, the item id, a
 * thumbnail container name, then the thumbnail's MD5 checksum as the file name. The two container
 * names keep original and resized copies apart. CreateThumbnail returns a resizeable asset at the
 * resized path whose source is a downloadable image at the original path. LoadThumbnail returns
 * whichever copy is already persisted.
 */
using Zaldaren.ThreeSixty.Api;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Threading;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Drawing;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    internal sealed class ReviewItemAssetFactory : IReviewItemAssetFactory
    {
        private const string ThumbnailContainerName = "E7DC3449";
        private const string ResizeableThumbnailContainerName = "E7DC344A";

        private readonly IPersistence persistence;
        private readonly IPersistencePathFactory persistencePathFactory;
        private readonly IAssetFactory assetFactory;
        private readonly IContainerNames containerNames;
        private readonly IApiVersionProvider apiVersionProvider;
        /// <summary>
        /// Maximum size passed to every resizeable asset that CreateThumbnail builds.
        /// </summary>
        private readonly Size smallThumbnailSize = new(64, 64);

        public ReviewItemAssetFactory(IPersistence persistence, IPersistencePathFactory persistencePathFactory, IAssetFactory assetFactory, IContainerNames containerNames, IApiVersionProvider apiVersionProvider)
        {
            this.persistence = persistence;
            this.persistencePathFactory = persistencePathFactory;
            this.assetFactory = assetFactory;
            this.containerNames = containerNames;
            this.apiVersionProvider = apiVersionProvider;
        }

        public IAsset LoadThumbnail(IReviewItemMeta reviewItemMeta, bool requireResized)
        {
            var resizeableThumbnailPath = GetResizeableThumbnailPath(reviewItemMeta);
            // With requireResized, both paths are the resized one, so there is no fallback to the
            // original; otherwise the resized copy is tried first, then the original.
            var thumbnailPath = requireResized
                ? resizeableThumbnailPath
                : GetThumbnailPath(reviewItemMeta);

            return LoadAsset(resizeableThumbnailPath, thumbnailPath);
        }

        public IResizeableAsset CreateThumbnail(IReviewItemMeta reviewItemMeta)
        {
            return assetFactory.Create(GetResizeableThumbnailPath(reviewItemMeta), reviewItemMeta.Thumbnail.Md5Checksum, CreateDownloadableThumbnail(reviewItemMeta), smallThumbnailSize);
        }

        private IDownloadableAsset CreateDownloadableThumbnail(IReviewItemMeta reviewItemMeta)
        {
            // The download URL is versioned with the API version the provider gives for images.
            return assetFactory.Create(GetThumbnailPath(reviewItemMeta), reviewItemMeta.Thumbnail.Md5Checksum, DownloadableAssetType.Image, reviewItemMeta.Thumbnail.Url.Version(apiVersionProvider.GetApiVersion(DownloadableAssetType.Image)));
        }

        private IPersistencePath GetResizeableThumbnailPath(IReviewItemMeta reviewItemMeta)
        {
            return persistencePathFactory.Create(GetResizeableThumbnailContainerPath(reviewItemMeta).Concat(new[] { reviewItemMeta.Thumbnail.Md5Checksum.ToString(CultureInfo.InvariantCulture) }));
        }

        private IPersistencePath GetThumbnailPath(IReviewItemMeta reviewItemMeta)
        {
            return persistencePathFactory.Create(GetThumbnailContainerPath(reviewItemMeta).Concat(new[] { reviewItemMeta.Thumbnail.Md5Checksum.ToString(CultureInfo.InvariantCulture) }));
        }

        private IPersistencePath GetThumbnailContainerPath(IReviewItemMeta reviewItemMeta)
        {
            return persistencePathFactory.Create(GetBasePath(reviewItemMeta).Concat(new[] { ThumbnailContainerName }));
        }

        private IPersistencePath GetResizeableThumbnailContainerPath(IReviewItemMeta reviewItemMeta)
        {
            return persistencePathFactory.Create(GetBasePath(reviewItemMeta).Concat(new[] { ResizeableThumbnailContainerName }));
        }

        /// <summary>
        /// The result is used as a sequence of segments, so callers can append a container name
        /// with Concat.
        /// </summary>
        private IEnumerable<string> GetBasePath(IReviewItemMeta reviewItemMeta)
        {
            return persistencePathFactory.Create(new[] { containerNames.Review, reviewItemMeta.Id });
        }

        private IAsset LoadAsset(IPersistencePath itemPath, IPersistencePath backupPath)
        {
            // If neither path holds an item, the method returns null.
            var item = persistence.GetItem(itemPath) ?? persistence.GetItem(backupPath);

            if (item is null)
                return null;

            // The last path segment is the checksum file name, so it doubles as the asset's
            // checksum.
            return assetFactory.Create(item.Path, item.Path.Last());
        }
    }
}
