/*
 * Declares product download and file lookups, many offered as two overloads keyed either by an
 * IProduct with a Version or by an IProductMeta. It covers starting, cancelling and checking
 * downloads, installer and uninstaller paths, and meta lookup and matching. Finished meta
 * downloads are reported through MetaDownloadCompleted with a DownloadResultStatus.
 */
using Zaldaren.ThreeSixty.Model;
using System;
using System.Collections.Generic;

namespace Zaldaren.ThreeSixty.Common.Deployment
{
    public interface IProductService
    {
        event EventHandler<EventArgs<IProductMeta, DownloadResultStatus>> MetaDownloadCompleted;
        void CancelDownload(IProduct product, Version version);
        void CreateDownload(IProduct product, Version version);
        void CreateDownload(IProductMeta meta);
        bool IsDownloaded(IProduct product, Version version);
        bool IsDownloaded(IProductMeta product);
        bool IsDownloading(IProduct product, Version version);
        IEnumerable<ProductDownload> GetDownloadingProducts(IEnumerable<IProduct> products);
        string GetInstallerPath(IProduct product, Version version);
        string GetInstallerPath(IProductMeta product);
        string GetUninstallerPath(IProduct product);
        /// <summary>
        /// Finds an uninstaller from an upgrade code and family alone, with no IProduct needed.
        /// </summary>
        string GetUninstallerPath(Guid upgradeCode, Zaldaren.Model.ProductFamily family);
        IProductMeta GetProductMeta(IProduct product, Version version);
        bool IsMetaForProduct(IProductMeta meta, IProduct product);
        bool IsMetaForProduct(IProductMeta meta, IProduct product, Version version);
        bool ShouldGetLegacyFeedback(IProduct product, IProductRelease productRelease);
    }
}
