/*
 * Turns the product service's event-based download into an awaitable task. Each overload returns
 * Succeeded at once if the item is already downloaded. Otherwise it subscribes a local handler to
 * the service's completion event, starts the download, and awaits a completion source that the
 * handler fills with the first matching result. The handler is always removed in a finally block,
 * whether the await succeeds or throws.
 */
using System.Threading.Tasks;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Common.Deployment.Internal
{
    internal sealed class ProductDownloader : IProductDownloader
    {
        private readonly IProductService productService;

        public ProductDownloader(IProductService productService)
        {
            this.productService = productService;
        }

        public async Task<DownloadResultStatus> DownloadAsync(IProduct product,
                                                              System.Version version)
        {
            // Short-circuits without creating a download or touching the event.
            if (productService.IsDownloaded(product: product,
                                            version: version))
            {
                return DownloadResultStatus.Succeeded;
            }

            var taskCompletionSource = new TaskCompletionSource<DownloadResultStatus>();

            void DownloadCompletedHandler(object _,
                                          EventArgs<IProductMeta, DownloadResultStatus> args)
            {
                // Completion events for every meta pass through the shared service event, so this
                // filters to metas the product service matches to this product, which depends on
                // the 32-bit setting.
                if (!productService.IsMetaForProduct(meta: args.Item1,
                                                     product: product))
                {
                    return;
                }

                taskCompletionSource.SetResult(args.Item2);
            }

            try
            {
                // Subscribing before CreateDownload ensures a completion raised during or right
                // after the call is not missed.
                productService.MetaDownloadCompleted += DownloadCompletedHandler;
                productService.CreateDownload(product: product,
                                              version: version);

                return await taskCompletionSource.Task
                                                 .ConfigureAwait(false);
            }
            finally
            {
                // Removing the handler keeps the captured completion source from receiving later,
                // unrelated completions.
                productService.MetaDownloadCompleted -= DownloadCompletedHandler;
            }
        }

        public async Task<DownloadResultStatus> DownloadAsync(IProductMeta meta)
        {
            if (productService.IsDownloaded(meta))
            {
                return DownloadResultStatus.Succeeded;
            }

            var taskCompletionSource = new TaskCompletionSource<DownloadResultStatus>();

            void DownloadCompletedHandler(object _,
                                          EventArgs<IProductMeta, DownloadResultStatus> args)
            {
                // Matching here is by meta equality rather than by product, so only the exact meta
                // requested completes the task.
                if (!meta.Equals(args.Item1))
                {
                    return;
                }

                taskCompletionSource.SetResult(args.Item2);
            }

            try
            {
                productService.MetaDownloadCompleted += DownloadCompletedHandler;
                productService.CreateDownload(meta);

                return await taskCompletionSource.Task
                                                 .ConfigureAwait(false);
            }
            finally
            {
                productService.MetaDownloadCompleted -= DownloadCompletedHandler;
            }
        }
    }
}
