/*
 * Cancels every current installer download in the product collection and leaves downloads of other
 * asset types running. It filters the collection's current downloads by type and asks the
 * collection to cancel each match.
 */
using System.Linq;

using Zaldaren.Collections.Generic;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    internal sealed class ProductDownloadCanceler : IProductDownloadCanceler
    {
        private readonly IProducts products;

        public ProductDownloadCanceler(IProducts products)
        {
            this.products = products;
        }

        public void Cancel()
        {
            this.products.GetDownloadingProducts()
                .Where(download => download.Type == AssetDownloadType.Installer)
                .ForEach(download => this.products.CancelDownload(download));
        }
    }
}
