/*
 * Maps persisted assets onto a storage layout and loads, creates or deletes their files and
 * thumbnails there. Each asset gets a container named by the configured container name and a
 * path-safe hash of its id. That container holds one sub-container for asset files and one for
 * thumbnails. Items inside are keyed by the MD5 checksum, or by the id hash when there is no
 * checksum. Loading turns stored items back into assets through the asset factory, and
 * downloadable assets get an absolute, versioned URL built from the request base address.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Zaldaren.ThreeSixty.Api;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    internal sealed class PersistedAssetStore<TPersistedAsset>: IPersistedAssetStore<TPersistedAsset>
        where TPersistedAsset : IPersistedAsset
    {
        private readonly PersistedAssetStoreConfiguration configuration;
        private readonly IPersistence persistence;
        private readonly IPersistencePathFactory persistencePathFactory;
        private readonly IAssetFactory assetFactory;
        private readonly IRequestConfiguration requestConfiguration;
        private readonly IApiVersionProvider apiVersionProvider;

        public PersistedAssetStore
        (
            PersistedAssetStoreConfiguration configuration,
            IPersistence persistence,
            IPersistencePathFactory persistencePathFactory,
            IAssetFactory assetFactory,
            IRequestConfiguration requestConfiguration,
            IApiVersionProvider apiVersionProvider
        )
        {
            this.configuration = configuration;
            this.persistence = persistence;
            this.assetFactory = assetFactory;
            this.requestConfiguration = requestConfiguration;
            this.apiVersionProvider = apiVersionProvider;
            this.persistencePathFactory = persistencePathFactory;
        }

        /// <summary>
        /// True as soon as the asset container holds any item, whatever its checksum, so an
        /// outdated version also counts.
        /// </summary>
        public bool AnyAssetVersionExists(TPersistedAsset asset)
            => AnyVersionExists(GetAssetContainerPath(asset));

        public IEnumerable<IAsset> LoadAllAssets(TPersistedAsset asset)
            => LoadAllAssets(GetAssetContainerPath(asset));

        public IEnumerable<IAsset> LoadAllThumbnails(TPersistedAsset asset)
            => LoadAllAssets(GetThumbnailContainerPath(asset));

        public IAsset? LoadAsset(TPersistedAsset asset)
            => LoadAsset(GetAssetPath(asset));

        public IAsset? LoadThumbnail(TPersistedAsset asset)
            => LoadAsset(GetThumbnailPath(asset));

        public IDownloadableAsset CreateDownloadableAsset(TPersistedAsset asset)
            => CreateDownloadableAsset(GetAssetPath(asset), asset.Md5Checksum, configuration.DownloadableAssetType, asset.Url);
        
        public IDownloadableAsset? CreateDownloadableThumbnail(TPersistedAsset asset)
        {
            return CreateDownloadableAsset(GetThumbnailPath(asset), asset.ThumbnailMd5Checksum, configuration.DownloadableAssetType, asset.ThumbnailUrl);
        }

        public IDownloadableAsset CreateDownloadableAsset(IPersistencePath persistencePath, string? checksum, DownloadableAssetType assetType, Uri uri)
        {
            // A relative asset URL is resolved against the configured base address, while an
            // absolute one replaces it; the result then gets the API version for the configured
            // asset type.
            return assetFactory.Create(persistencePath, checksum, assetType, new Uri(requestConfiguration.BaseAddress, uri).Version(apiVersionProvider.GetApiVersion(configuration.DownloadableAssetType)));
        }

        public void DeleteAsset(TPersistedAsset asset)
        {
            // Deletes only the item at the current checksum path; when no item is there, nothing
            // is deleted.
            IAsset? persistedAsset = LoadAsset(asset);
            if (persistedAsset is not null) persistence.Delete(persistedAsset);
        }
        
        public bool AreMatch(IAsset first, IAsset second)
        {
            // Besides plain equality, two assets match when their paths agree on all but the last
            // segment, such as .../assets/abc and .../assets/def, so different versions of one
            // asset count as the same.
            return first.Equals(second) || GetContainerPath(first).SequenceEqual(GetContainerPath(second));
        }

        public IEnumerable<IAsset> LoadAllAssets(IPersistencePath containerPath)
        {
            IPersistenceContainer? container = persistence.GetContainer(containerPath);
            // The list is built eagerly, and a missing container yields an empty list rather than
            // null; each asset's name is the item's last path segment.
            return container is not null
                ? container.Items.Select(persistenceItem => assetFactory.Create(persistenceItem.Path, persistenceItem.Path.Last()))
                    .ToList()
                : new List<IAsset>();
        }

        public IAsset? LoadAsset(IPersistencePath itemPath)
        {
            return LoadAsset(itemPath, persistence);
        }

        public IPersistencePath GetContainerPath(TPersistedAsset asset)
        {
            return persistencePathFactory.Create(new [] { configuration.ContainerName, CommonUtils.ComputePathSafeHash(asset.Id) });
        }
        
        public IPersistencePath GetThumbnailContainerPath(TPersistedAsset asset)
        {
            return persistencePathFactory.Create(GetContainerPath(asset).Concat(new[] { configuration.ThumbnailsContainerName }));
        }
        
        public IPersistencePath GetThumbnailPath(TPersistedAsset asset)
        {
            // Keying by checksum gives each file version its own path; without a checksum the id
            // hash stands in, giving ContainerName/idHash/ThumbnailsContainerName/idHash.
            string key = asset.ThumbnailMd5Checksum?.ToString(CultureInfo.InvariantCulture) ?? CommonUtils.ComputePathSafeHash(asset.Id);
            return persistencePathFactory.Create(GetThumbnailContainerPath(asset).Concat(new[] { key }));
        }

        public IPersistencePath GetAssetContainerPath(TPersistedAsset asset)
        {
            return persistencePathFactory.Create(GetContainerPath(asset).Concat(new[] { configuration.AssetContainerName }));
        }
        
        public IPersistencePath GetAssetPath(TPersistedAsset asset)
        {
            // Same rule as for thumbnails: an asset with checksum c lives at
            // ContainerName/idHash/AssetContainerName/c.
            string key = asset.Md5Checksum?.ToString(CultureInfo.InvariantCulture) ?? CommonUtils.ComputePathSafeHash(asset.Id);
            return persistencePathFactory.Create(GetAssetContainerPath(asset).Concat(new[] { key }));
        }

        public IPersistencePath GetFullPath(IPersistencePath assetPath)
        {
            return persistence.GetFullPath(assetPath);
        }
        
        private bool AnyVersionExists(IPersistencePath containerPath)
        {
            return LoadAnyAsset(containerPath) is not null;
        }

        private static IEnumerable<string> GetContainerPath(IPersistenceItem persistenceItem)
        {
            // Drops the final segment, which is the item key, and leaves its container path; an
            // empty path stays empty.
            return persistenceItem.Path.Take(persistenceItem.Path.Count() - 1);
        }

        private IAsset? LoadAsset(IPersistencePath itemPath, IPersistence targetPersistence)
        {
            IPersistenceItem? item = targetPersistence.GetItem(itemPath);
            if (item is null) return null;
            return assetFactory.Create(item.Path, item.Path.Last());
        }

        private IAsset? LoadAnyAsset(IPersistencePath containerPath)
        {
            IPersistenceContainer? container = persistence.GetContainer(containerPath);
            if (container is null) return null;
            // Only the first item, if there is one, is turned into an asset.
            IPersistenceItem? persistenceItem = container.Items.FirstOrDefault();
            if (persistenceItem is null) return null;
            return assetFactory.Create(persistenceItem.Path, persistenceItem.Path.Last());
        }
    }
}
