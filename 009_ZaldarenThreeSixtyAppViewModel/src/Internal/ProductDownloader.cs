/*
 * Turns the product collection's event-based downloads into awaitable tasks, with one overload for
 * a product version and one for product metadata. Each call returns Completed at once when the
 * item is already downloaded. Otherwise it attaches a local handler, starts the download and
 * awaits a TaskCompletionSource that the handler completes when a matching completion event
 * arrives. The handler is detached in finally whether the await finishes or throws.
 */
using System;
using System.Threading.Tasks;

using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    internal sealed class ProductDownloader : IProductDownloader
    {
        private readonly IProducts products;

        public ProductDownloader(IProducts products)
        {
            this.products = products;
        }

        public async Task<DownloadResultStatus> DownloadAsync(IProduct product, Version version)
        {
            if(this.products.IsDownloaded(product, version))
            {
                return DownloadResultStatus.Completed;
            }

            var taskCompletionSource = new TaskCompletionSource<DownloadResultStatus>();

            void DownloadCompletedHandler(
                object sender,
                EventArgs<IProduct, DownloadResultStatus> args)
            {
                // Events for other products are ignored; only the product is compared, not the
                // version, so a completion for the same product with any version completes this
                // task.
                if (!product.Equals(args.Item1))
                {
                    return;
                }

                taskCompletionSource.SetResult(args.Item2);
            }

            try
            {
                // The handler is attached before CreateDownload, so a completion raised during
                // that call is still caught.
                this.products.DownloadCompleted += DownloadCompletedHandler;
                this.products.CreateDownload(product, version);
                // ConfigureAwait(false) lets the continuation resume without the captured context.
                return await taskCompletionSource.Task.ConfigureAwait(false);
            }
            finally
            {
                this.products.DownloadCompleted -= DownloadCompletedHandler;
            }
        }


        public async Task<DownloadResultStatus> DownloadAsync(IProductMeta meta)
        {
            if(this.products.IsDownloaded(meta))
            {
                return DownloadResultStatus.Completed;
            }

            var taskCompletionSource = new TaskCompletionSource<DownloadResultStatus>();

            void DownloadCompletedHandler(
                object sender,
                EventArgs<IProductMeta, DownloadResultStatus> args)
            {
                // Matches by meta equality, as the product overload does by product.
                if (!meta.Equals(args.Item1))
                {
                    return;
                }

                taskCompletionSource.SetResult(args.Item2);
            }

            try
            {
                this.products.MetaDownloadCompleted += DownloadCompletedHandler;
                this.products.CreateDownload(meta);
                return await taskCompletionSource.Task.ConfigureAwait(false);
            }
            finally
            {
                this.products.MetaDownloadCompleted -= DownloadCompletedHandler;
            }
        }
    }
}
