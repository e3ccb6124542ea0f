/*
 * Extends an installable product with calls that report download creation and percent progress,
 * optionally per asset download type. It can also refresh the product from new metadata, which
 * defaults to null, and clear a recorded failure.
 */
using Zaldaren.ThreeSixty.Common.Deployment;
using Zaldaren.ThreeSixty.Model;
using System.Collections.Generic;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    internal interface INotifiableProduct : IInstallableProduct
    {
        void NotifyDownloadCreated();
        void NotifyDownloadCreated(AssetDownloadType downloadType);
        void NotifyDownloadProgressed(int newProgressPercent);
        void NotifyDownloadProgressed(int newProgressPercent, AssetDownloadType assetDownloadType);
        void NotifyUpdated(IEnumerable<IProductMeta> newProductMetas = null);
        void ClearFailure();
    }
}
