namespace Zaldaren.ThreeSixty.Core.Internal
{
    using Zaldaren.ThreeSixty.Model;
    using Autofac.Features.AttributeFilters;
    using Zaldaren.Ioc;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Looks up packages in the primary store first and then the backup store. Reads take the first
    /// hit, while deletes run against both stores.
    /// </summary>
    public class ConsolidatedProductAssetFactory : IProductAssetFactory
    {
        private readonly IProductAssetFactory primary;

        private readonly IEnumerable<IProductAssetFactory> availableAssetFactories;

        public ConsolidatedProductAssetFactory(
            [KeyFilter(AssetFactoryKeys.LocalAppData)] IProductAssetFactory primary,
            [KeyFilter(AssetFactoryKeys.Network)] IProductAssetFactory backup)
        {
            this.primary = primary;
            // The order matters: primary comes before backup, and every FirstOrDefault below
            // relies on it.
            availableAssetFactories = new[] { primary, backup };
        }

        public bool AnyPackageVersionExists(IProductMeta packageMeta)
        {
            return availableAssetFactories.Any(assetFactory => assetFactory.AnyPackageVersionExists(packageMeta));
        }

        public IPersistencePath GetFullPath(IProductMeta packageMeta)
        {
            // Picks the first store that can load the package and whose path has at least one
            // non-empty part. Returns null if no store qualifies.
            var firstAssetFactoryWithoutNullPath =
                availableAssetFactories
                    .Where(assetFactory => assetFactory.LoadPackage(packageMeta) != null) /* Have to check load package first */
                    .Select(assetFactory => assetFactory.GetFullPath(packageMeta))
                    .FirstOrDefault(path => path.ToArray().Any(part => !string.IsNullOrEmpty(part)));

            return firstAssetFactoryWithoutNullPath;
        }

        public IEnumerable<IAsset> LoadAllPackages(IProductMeta packageMeta)
        {
            // Distinct only collapses assets that compare equal, so a package held in both stores
            // may still show up twice.
            var packages = availableAssetFactories
                .SelectMany(assetFactory => assetFactory.LoadAllPackages(packageMeta))
                .Distinct();

            return packages;
        }

        public IAsset LoadPackage(IProductMeta packageMeta)
        {
            return availableAssetFactories
                .Select(assetFactory => assetFactory.LoadPackage(packageMeta))
                .FirstOrDefault(asset => asset != null);
        }

        public IDownloadableAsset CreatePackage(IProductMeta packageMeta)
        {
            // The downloadable assets returned from asset factories are stored in different containers
            // and thus will never match in terms of the DetectMatch call, so we can't have the delay download
            // manager pick up on which asset we are really asking for. So, we'll always return the downloadable
            // asset reference to the primary asset factory.
            return primary.CreatePackage(packageMeta);
        }

        public void DeletePackage(IProductMeta packageMeta)
        {
            foreach (var assetFactory in availableAssetFactories)
            {
                assetFactory.DeletePackage(packageMeta);
            }
        }

        public bool AreMatch(IAsset first, IAsset second) => primary.AreMatch(first, second);

        /// <summary>
        /// The metas are copied once so that each store gets the same list and a lazy source is
        /// enumerated only once.
        /// </summary>
        public void DeletePackagesUnreachableFrom(IEnumerable<IProductMeta> productMetas)
        {
            var metas = productMetas.ToList();

            foreach (var assetFactory in availableAssetFactories)
            {
                assetFactory.DeletePackagesUnreachableFrom(metas);
            }
        }
    }
}
