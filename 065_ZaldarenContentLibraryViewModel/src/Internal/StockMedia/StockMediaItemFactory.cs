using Zaldaren.Model;
using Zaldaren.ContentLibrary.ViewModel.StockMedia;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.StockMedia
{
    /// <summary>
    /// Makes the browser item of one search result; its thumbnail is downloaded when first shown,
    /// and tried again when that fails.
    /// </summary>
    internal sealed class StockMediaItemFactory : IStockMediaItemFactory
    {
        private readonly ISelection<IStockMedia> selection;
        private readonly IDownloader downloader;
        private readonly INotifier notifier;
        private readonly IVideoPreview videoPreview;
        private readonly IUrlHandler urlHandler;
        private readonly ILegacyAnalytics analytics;
        private readonly IDiagnosticsLogger diagnosticsLogger;

        public StockMediaItemFactory(ISelection<IStockMedia> selection, IDownloader downloader, INotifier notifier, IVideoPreview videoPreview,
            IUrlHandler urlHandler, ILegacyAnalytics analytics, IDiagnosticsLogger diagnosticsLogger)
        {
            this.selection = selection;
            this.downloader = downloader;
            this.notifier = notifier;
            this.videoPreview = videoPreview;
            this.urlHandler = urlHandler;
            this.analytics = analytics;
            this.diagnosticsLogger = diagnosticsLogger;
        }

        public IItem Create(IStockMedia stockMedia, StockMediaType stockMediaType, string searchQuery)
        {
            var thumbnail = new RetryingBitmapPrimitiveProvider(() =>
                new ContentLibraryBitmapPrimitiveSource { Stream = downloader.Download(stockMedia.ThumbnailUrl) });
            return new StockMediaItem(notifier, thumbnail, stockMedia, stockMediaType, searchQuery, selection, videoPreview, urlHandler, analytics);
        }
    }
}
