/*
 * Maps products and versions to product metas and forwards download, installer-path and
 * uninstaller-path requests to the product library and package detector by meta id. The library's
 * download-completed events are turned into meta-based completion events, and ProductDownloader
 * awaits these. Whether a meta belongs to a product depends on the 32-bit setting. Operations that
 * resolve a meta from a product and version treat an unresolved meta as not downloaded, not
 * downloading or no path, except CreateDownload, which throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Desktop.InstalledPackages;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Model.InstallerService;

namespace Zaldaren.ThreeSixty.Common.Deployment.Internal
{
    internal sealed class ProductService : IProductService, IDisposable
    {
        private readonly IIs32BitEnabledSetting is32BitEnabledSetting;
        private readonly IPackageDetector packageDetector;
        private readonly IProductLibrary productLibrary;
        private readonly IProductMetaResolver productMetaResolver;

        public event EventHandler<EventArgs<IProductMeta, DownloadResultStatus>> MetaDownloadCompleted;

        public ProductService(IProductFactory modelProductFactory,
                              IIs32BitEnabledSetting is32BitEnabledSetting,
                              IPackageDetector packageDetector,
                              IProductMetaResolver productMetaResolver)
        {
            // The library comes from the factory once and is used for every download and path
            // query.
            productLibrary = modelProductFactory.Library;
            this.is32BitEnabledSetting = is32BitEnabledSetting;
            this.packageDetector = packageDetector;
            this.productMetaResolver = productMetaResolver;
            // Subscribed for the service's lifetime; Dispose removes this handler.
            productLibrary.TypedDownloadCompleted += DownloadCompletedHandler;
        }

        public void Dispose()
        {
            productLibrary.TypedDownloadCompleted -= DownloadCompletedHandler;
        }

        /// <summary>
        /// Does nothing if no meta resolves or that meta is not downloading.
        /// </summary>
        public void CancelDownload(IProduct product, Version version)
        {
            IProductMeta meta = GetProductMeta(product, version);

            if (meta is not null && productLibrary.IsDownloading(meta.Id))
            {
                productLibrary.CancelDownload(meta.Id);
            }
        }

        public void CreateDownload(IProduct product,
                                   Version version)
        {
            IProductMeta meta = GetProductMeta(product: product,
                                               version: version);

            if (meta is null)
            {
                // Unlike the query methods, starting a download for an unknown product and version
                // is an error.
                throw new InvalidOperationException($"No matching product meta found for {product} version {version}!");
            }

            CreateDownload(meta);
        }

        public void CreateDownload(IProductMeta meta)
        {
            // The meta must be non-null; its id is the key the library uses.
            productLibrary.CreateDownload(meta.Id);
        }

        public bool IsDownloaded(IProduct product,
                                 Version version)
        {
            IProductMeta meta = GetProductMeta(product: product,
                                               version: version);

            // An unresolved meta reads as not downloaded rather than throwing.
            return meta is not null && IsDownloaded(meta);
        }

        public bool IsDownloaded(IProductMeta meta)
        {
            return productLibrary.IsDownloaded(meta.Id);
        }

        public bool IsDownloading(IProduct product,
                                  Version version)
        {
            IProductMeta meta = GetProductMeta(product: product,
                                               version: version);

            return meta is not null && productLibrary.IsDownloading(meta.Id);
        }

        public IEnumerable<ProductDownload> GetDownloadingProducts(IEnumerable<IProduct> products)
        {
            // For each product and each of its versions, looks up an active download and keeps
            // only versions that have one; for example, a product with versions 1.0 and 2.0 where
            // only 2.0 has a download yields one ProductDownload for 2.0. The query is lazy and
            // runs again on every enumeration.
            return products
                  .SelectMany(product => product.AllVersions()
                                                .Select(productRelease => Tuple.Create(productRelease, GetDownload(product: product,
                                                                                                                    version: productRelease.Version)))
                                                .Where(download => download.Item2 is not null)
                                                .Select(download => new ProductDownload(product,
                                                                                        download.Item2.Type,
                                                                                        download.Item1.Version)));
        }

        public string GetInstallerPath(IProduct product,
                                       Version version)
        {
            IProductMeta meta = GetProductMeta(product: product, version: version);

            if (meta is null)
            {
                return null;
            }

            // Returns null when no meta resolves for the product and version.
            return productLibrary.GetInstallerPath(meta.Id);
        }

        public string GetInstallerPath(IProductMeta meta)
        {
            return productLibrary.GetInstallerPath(meta.Id);
        }

        public string GetUninstallerPath(IProduct product)
        {
            return GetUninstallerPath(upgradeCode: product.UpgradeCode,
                                          family: product.Family);
        }

        public string GetUninstallerPath(Guid upgradeCode,
                                         ProductFamily family)
        {
            try
            {
                // Asks for a silent uninstall start info and returns only its executable path.
                return packageDetector.GetUninstallProcessStartInfo(upgradeCode,
                                                                    installerDisplay: InstallerDisplay.Silent)
                                      .FileName;
            }
            catch (PackageUninstallException exception)
            {
                // Package errors reach callers as InstallServiceException, with the original kept
                // as the inner exception.
                throw new InstallServiceException(message: "Unable to locate cached bootstrapper file path!",
                                              innerException: exception);
            }
        }

        public IProductMeta GetProductMeta(
            IProduct product,
            Version version)
        {
            return productMetaResolver.Get(product: product,
                                           version: version);
        }

        public bool IsMetaForProduct(IProductMeta meta,
                                     IProduct product)
        {
            // With 32-bit support enabled the meta must match exactly; otherwise a match that
            // ignores architecture is enough.
            if (is32BitEnabledSetting.Is32BitEnabled)
            {
                return product.IsMatch(meta);
            }

            return product.IsArchitectureAgnosticMatch(productMeta: meta);
        }

        public bool IsMetaForProduct(IProductMeta meta, IProduct product, Version version)
        {
            // Adds an exact version check to the product match.
            return IsMetaForProduct(meta: meta, product: product) && meta.Version == version;
        }

        public bool ShouldGetLegacyFeedback(IProduct product, IProductRelease productRelease)
        {
            // Compares with the installed version, or with the latest available version if nothing
            // is installed; for example, release 3.0 with 3.1 installed gives true.
            return productRelease.Version < (product.InstalledVersion ?? product.LatestAvailableVersion);
        }

        private void DownloadCompletedHandler(object sender,
                                              EventArgs<Download, DownloadResultStatus> eventArgs)
        {
            // Library package ids are mapped back to metas; completions for packages with no known
            // meta are dropped.
            IProductMeta meta = GetMeta(eventArgs.Item1.PackageId);

            if (meta == null)
            {
                return;
            }

            MetaDownloadCompleted?.Invoke(sender: this,
                                          e: EventArgs.Create(meta, eventArgs.Item2));
        }

        private IProductMeta GetMeta(string productId)
        {
            // Ids are compared ignoring case, and the first matching meta wins.
            return productLibrary.Metas
                                 .FirstOrDefault(productMeta => productMeta.Id.Equals(productId, StringComparison.OrdinalIgnoreCase));
        }

        private Download GetDownload(IProduct product,
                                     Version version)
        {
            IProductMeta meta = GetProductMeta(product: product,
                                               version: version);

            if (meta is null)
            {
                return null;
            }

            // Returns null for an unresolved meta, and otherwise whatever the library returns for
            // that id.
            return productLibrary.GetDownload(meta.Id);
        }
    }
}
