/*
 * Maps package metadata onto a persisted asset store that is created on first use, so subclasses
 * only supply container names and a downloadable asset type. Each public operation wraps the
 * metadata in a private adapter that exposes the package URL and checksum, then hands the call to
 * the store. Because the store reads the abstract properties when it is first built, those
 * properties must return their final values by the time any operation runs.
 */
using System;
using System.Collections.Generic;
using Zaldaren.ThreeSixty.Api;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    internal abstract class PackageAssetFactory<T> : IPackageAssetFactory<T>
        where T : IPackageMeta
    {
        private readonly IAssetFactory assetFactory;

        protected readonly IPersistence persistence;
        private readonly IPersistencePathFactory persistencePathFactory;
        private readonly IRequestConfiguration requestConfiguration;
        /// <summary>
        /// Deferred so the abstract container-name properties are read only after construction
        /// finishes, not from inside this base constructor.
        /// </summary>
        private readonly Lazy<IPersistedAssetStore<PersistedPackageMeta>> persistedAssetStore;

        protected abstract string ContainerName { get; }
        protected abstract string PackageContainerName { get; }
        protected abstract string ThumbnailsContainerName { get; }
        protected abstract DownloadableAssetType DownloadableAssetType { get; }
        protected IPersistencePathFactory PersistencePathFactory => persistencePathFactory;
        protected IAssetFactory AssetFactory => assetFactory;
        protected IApiVersionProvider ApiVersionProvider { get; }

        protected PackageAssetFactory(
            IPersistence persistence,
            IPersistencePathFactory persistencePathFactory,
            IAssetFactory assetFactory,
            IRequestConfiguration requestConfiguration,
            IApiVersionProvider apiVersionProvider)
        {
            this.persistence = persistence;
            this.persistencePathFactory = persistencePathFactory;
            this.assetFactory = assetFactory;
            this.requestConfiguration = requestConfiguration;
            ApiVersionProvider = apiVersionProvider;
            persistedAssetStore = new Lazy<IPersistedAssetStore<PersistedPackageMeta>>(CreatePersistedAssetStore);
        }

        public bool AnyPackageVersionExists(T packageMeta)
        {
            return persistedAssetStore.Value.AnyAssetVersionExists(new PersistedPackageMeta(packageMeta));
        }

        /// <summary>
        /// The full path is derived from the loaded package's own path, so this relies on
        /// LoadPackage finding the package.
        /// </summary>
        public IPersistencePath GetFullPath(T packageMeta)
        {
            var package = LoadPackage(packageMeta);
            return persistedAssetStore.Value.GetFullPath(package.Path);
        }

        public IEnumerable<IAsset> LoadAllPackages(T packageMeta)
        {
            return persistedAssetStore.Value.LoadAllAssets(new PersistedPackageMeta(packageMeta));
        }

        public IAsset LoadPackage(T packageMeta)
        {
            return persistedAssetStore.Value.LoadAsset(GetPackagePath(packageMeta));
        }

        /// <summary>
        /// The asset is created at the same path that LoadPackage reads, and it carries the
        /// checksum and URL taken from packageMeta.Package.
        /// </summary>
        public IDownloadableAsset CreatePackage(T packageMeta)
        {
            return persistedAssetStore.Value.CreateDownloadableAsset(
                GetPackagePath(packageMeta),
                packageMeta.Package.Md5Checksum,
                DownloadableAssetType,
                packageMeta.Package.Url);
        }

        /// <summary>
        /// Deleting a package that is not present does nothing, because a null result from
        /// LoadPackage skips the persistence call.
        /// </summary>
        public void DeletePackage(T packageMeta)
        {
            var package = LoadPackage(packageMeta);
            if (package != null)
            {
                persistence.Delete(package);
            }
        }

        public bool AreMatch(IAsset first, IAsset second)
        {
            return persistedAssetStore.Value.AreMatch(first, second);
        }

        protected IEnumerable<IAsset> LoadAllAssets(IPersistencePath containerPath)
        {
            return persistedAssetStore.Value.LoadAllAssets(containerPath);
        }

        protected IAsset LoadAsset(IPersistencePath itemPath)
        {
            return persistedAssetStore.Value.LoadAsset(itemPath);
        }

        protected IEnumerable<string> GetBasePath(T packageMeta)
        {
            return persistedAssetStore.Value.GetContainerPath(new PersistedPackageMeta(packageMeta));
        }

        protected IPersistencePath GetThumbnailContainerPath(T packageMeta)
        {
            return persistedAssetStore.Value.GetThumbnailContainerPath(new PersistedPackageMeta(packageMeta));
        }

        /// <summary>
        /// Virtual so a subclass can place packages elsewhere. LoadPackage, CreatePackage and,
        /// through LoadPackage, GetFullPath and DeletePackage all use this path, so an override
        /// moves every one of them together.
        /// </summary>
        protected virtual IPersistencePath GetPackagePath(T packageMeta)
        {
            return persistedAssetStore.Value.GetAssetPath(new PersistedPackageMeta(packageMeta));
        }

        /// <summary>
        /// Factory for the Lazy field; the abstract properties are read here on first access.
        /// PackageContainerName becomes the store's AssetContainerName.
        /// </summary>
        private IPersistedAssetStore<PersistedPackageMeta> CreatePersistedAssetStore()
        {
            return new PersistedAssetStore<PersistedPackageMeta>(
                new PersistedAssetStoreConfiguration
                {
                    ContainerName = ContainerName,
                    ThumbnailsContainerName = ThumbnailsContainerName,
                    AssetContainerName = PackageContainerName,
                    DownloadableAssetType = DownloadableAssetType
                },
                persistence,
                persistencePathFactory,
                assetFactory,
                requestConfiguration,
                ApiVersionProvider);
        }

        /// <summary>
        /// Adapts package metadata to the store's asset shape. The thumbnail URL and checksum reuse
        /// the package's own values. Equality and hashing both use Id with ordinal case-insensitive
        /// comparison, so "Abc" and "ABC" match and keep equal hash codes.
        /// </summary>
        private sealed class PersistedPackageMeta : IPersistedAsset, IEquatable<IPersistedAsset>
        {
            private readonly IPackageMeta packageMeta;

            public string Id => packageMeta.Id;
            public System.Uri Url => packageMeta.Package.Url;
            public string Md5Checksum => packageMeta.Package.Md5Checksum;
            public System.Uri ThumbnailUrl => Url;
            public string ThumbnailMd5Checksum => Md5Checksum;

            public PersistedPackageMeta(IPackageMeta packageMeta)
            {
                this.packageMeta = packageMeta;
            }

            public override bool Equals(object obj)
            {
                // An object that is not an IPersistedAsset becomes null through the as cast and so
                // compares unequal.
                return Equals(obj as IPersistedAsset);
            }

            public bool Equals(IPersistedAsset other)
            {
                if (other == null)
                {
                    return false;
                }

                if (ReferenceEquals(this, other))
                {
                    return true;
                }

                // The other side may be any IPersistedAsset implementation, and only the Id is
                // compared, so URLs and checksums have no effect on equality.
                return string.Equals(Id, other.Id, System.StringComparison.OrdinalIgnoreCase);
            }

            public override int GetHashCode()
            {
                return StringComparer.OrdinalIgnoreCase.GetHashCode(Id);
            }
        }
    }
}
