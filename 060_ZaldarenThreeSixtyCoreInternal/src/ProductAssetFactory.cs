/*
 * Supplies product packages as downloadable assets and deletes stored product packages that no
 * given product meta still points to. Path building comes from the generic base, with this class
 * overriding the container names and adding an executable extension to each package path. Cleanup
 * gathers every item under the products container into a dictionary keyed by full path. It then
 * removes the keys that the given metas reach and deletes whatever remains, logging and skipping
 * any delete that throws.
 */
namespace Zaldaren.ThreeSixty.Core.Internal
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using Zaldaren.ThreeSixty.Api;
    using Zaldaren.ThreeSixty.Model;
    using Serilog;

    internal sealed class ProductAssetFactory : PackageAssetFactory<IProductMeta>, IProductAssetFactory
    {
        private readonly ILogger logger;

        /// <summary>
        /// The three container names reach the base through the overrides below, and the products
        /// container is also the root that cleanup scans.
        /// </summary>
        private const string ProductsContainerName = "5A03ADFC";
        private const string ProductPackageContainerName = "33971BC2";
        private const string ThumbnailContainerName = "0659413D";
        private const string ExecutableExtension = ".exe";

        protected override string ContainerName
        {
            get { return ProductsContainerName; }
        }

        protected override string PackageContainerName
        {
            get { return ProductPackageContainerName; }
        }

        protected override string ThumbnailsContainerName
        {
            get { return ThumbnailContainerName; }
        }

        protected override Model.DownloadableAssetType DownloadableAssetType
        {
            get { return Model.DownloadableAssetType.Product; }
        }

        public ProductAssetFactory(
            IPersistence packagePersistence,
            IPersistencePathFactory persistencePathFactory,
            IAssetFactory assetFactory,
            IRequestConfiguration requestConfiguration,
            IApiVersionProvider apiVersionProvider,
            ILogger logger)
            : base(packagePersistence, persistencePathFactory, assetFactory, requestConfiguration, apiVersionProvider)
        {
            this.logger = logger;
        }

        /// <inheritdoc />
        /// <summary>Since the Product is an executable it has a ".exe" on the end</summary>
        protected override IPersistencePath GetPackagePath(IProductMeta packageMeta)
        {
            var path = base.GetPackagePath(packageMeta).ToList();
            // Only the last segment changes, so a base path ending in "abc" becomes one ending in
            // "abc.exe".
            path[path.Count - 1] += ProductAssetFactory.ExecutableExtension;
            return this.PersistencePathFactory.Create(path);
        }

        public void DeletePackagesUnreachableFrom(IEnumerable<IProductMeta> productMetas)
        {
            var container = this.persistence.GetContainer(this.PersistencePathFactory.Create(new[] { this.ContainerName }));
            // If there is no products container, nothing is stored, so there is nothing to delete.
            if (container == null)
            {
                return;
            }

            var items = this.GetItems(container);
            if (!items.Any())
            {
                return;
            }

            // Each meta's package item is looked up and its key dropped, which leaves only
            // unreferenced items. A duplicate meta does no harm because removing an absent key
            // does nothing.
            foreach (var productMeta in productMetas)
            {
                this.logger.Information("DeletePackagesUnreachableFrom: Marking {ProductMetaId}.", productMeta.Id);
                var item = this.persistence.GetItem(this.GetPackagePath(productMeta));
                if (item != null)
                {
                    items.Remove(this.MakeKeyFrom(item));
                }
            }

            foreach (var item in items.Values)
            {
                this.logger.Information("DeletePackagesUnreachableFrom: Sweeping {S}.", this.MakeKeyFrom(item));
                // Catching each failure separately lets the sweep go on past one failed delete.
                try
                {
                    this.persistence.Delete(item);
                }
                catch (Exception ex)
                {
                    this.logger.Warning("DeletePackagesUnreachableFrom: Unable to sweep {S}: {Exception}", this.MakeKeyFrom(item), ex);
                }
            }
        }

        private IDictionary<string, IPersistenceItem> GetItems(IPersistenceContainer container)
        {
            var items = new Dictionary<string, IPersistenceItem>();
            this.GetItemsRecursive(container, items);
            return items;
        }

        private void GetItemsRecursive(IPersistenceContainer container, Dictionary<string, IPersistenceItem> items)
        {
            foreach (var subContainer in container.Containers)
            {
                this.GetItemsRecursive(subContainer, items);
            }

            foreach (var item in container.Items)
            {
                // The indexer overwrites, so if two items share a key, the one visited last is
                // kept.
                items[this.MakeKeyFrom(item)] = item;
            }
        }

        private string MakeKeyFrom(IPersistenceItem item)
        {
            // Joining the path segments gives the same key when marking and when sweeping, so
            // items are matched by their full path.
            return Path.Combine(item.Path.ToArray());
        }
    }
}
