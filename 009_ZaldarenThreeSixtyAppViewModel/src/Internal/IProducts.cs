/*
 * Enumerates installable products and tracks their downloads, keyed either by product and version
 * or by a metadata entry. Callers create, query and cancel downloads and resolve installer paths.
 * Completion of each kind of download, and changes to the product set, arrive through separate
 * events. Loading is finished through ILoadingTask.
 */
using System;
using System.Collections.Generic;
using Zaldaren.ThreeSixty.Common.Deployment;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    internal interface IProducts : IEnumerable<IInstallableProduct>, ILoadingTask
    {
        event EventHandler<EventArgs<IProduct, DownloadResultStatus>> DownloadCompleted;
        event EventHandler<EventArgs<IProductMeta, DownloadResultStatus>> MetaDownloadCompleted;
        event EventHandler<EventArgs<IProductUpdates>> Updated;
        bool IsDownloaded(IProduct product, Version version);
        bool IsDownloading(IProduct product, Version version);
        Download GetDownload(IProduct product, Version version);
        IEnumerable<ProductDownload> GetDownloadingProducts();
        void CreateDownload(IProduct product, Version version);
        void CancelDownload(ProductDownload download);
        string GetInstallerPath(IProduct product, Version version);
        string GetInstallerPath(IProductMeta meta);
        bool IsDownloaded(IProductMeta product);
        void CreateDownload(IProductMeta meta);
    }
}
