/*
 * Wraps one stock media result for display in the browser grid, combining its thumbnail provider
 * with the shared selection and the preview, link and analytics services. Display and attribution
 * text are computed from the media's size, duration and author fields on each read. Selection
 * state is read from and written to the shared selection rather than stored in the item. Executing
 * an item accepts the window through the notifier, previewing logs an analytics event first, and
 * disposing the item disposes its bitmap provider.
 */
#nullable enable
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using Zaldaren.ContentLibrary.Resources.Properties;
using Zaldaren.ContentLibrary.ViewModel.StockMedia;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.StockMedia
{
    internal sealed class StockMediaItem : IStockMediaItem
    {
        private readonly IBitmapPrimitiveProvider bitmapPrimitiveProvider;
        private readonly INotifier notifier;
        private readonly IStockMedia stockMedia;
        private readonly StockMediaType stockMediaType;
        private readonly string searchQuery;
        private readonly ISelection<IStockMedia> selection;
        private readonly IVideoPreview videoPreview;
        private readonly IUrlHandler urlHandler;
        private readonly ILegacyAnalytics analytics;

        public StockMediaItem(INotifier notifier, IBitmapPrimitiveProvider bitmapPrimitiveProvider, IStockMedia stockMedia, StockMediaType stockMediaType, string searchQuery,
            ISelection<IStockMedia> selection, IVideoPreview videoPreview, IUrlHandler urlHandler, ILegacyAnalytics analytics)
        {
            this.bitmapPrimitiveProvider = bitmapPrimitiveProvider;
            this.notifier = notifier;
            this.stockMedia = stockMedia;
            this.stockMediaType = stockMediaType;
            this.searchQuery = searchQuery;
            this.selection = selection;
            this.videoPreview = videoPreview;
            this.urlHandler = urlHandler;
            this.analytics = analytics;
            // Each subscription attaches a handler to the provider's Updated event and detaches it
            // when the subscription ends, turning each update into a Unit signal.
            WhenUpdated = Observable.FromEventPattern(handler => bitmapPrimitiveProvider.Updated += handler, handler => bitmapPrimitiveProvider.Updated -= handler).Select(_ => Unit.Default);
        }

        public BitmapPrimitive BitmapPrimitive => bitmapPrimitiveProvider.BitmapPrimitive;

        public bool FailedToLoadImage => bitmapPrimitiveProvider.FailedToLoadImage;

        public bool DrawBorder => false;

        /// <summary>
        /// Evaluated against the shared selection on every read, so it reflects changes made
        /// through other items.
        /// </summary>
        public bool Selected => selection.Current.Contains(stockMedia);

        public string DisplayText => GetDisplayText();

        /// <summary>
        /// Attribution is offered only for photos whose author name, provider name and author URL
        /// are all non-blank.
        /// </summary>
        public bool HasAttribution => stockMediaType == StockMediaType.Photo && !string.IsNullOrWhiteSpace(stockMedia.AuthorName) &&
                                      !string.IsNullOrWhiteSpace(stockMedia.ProviderName) && !string.IsNullOrWhiteSpace(stockMedia.AuthorUrl);

        public string AttributionText
        {
            get
            {
                if (!HasAttribution) return string.Empty;

                return string.Format(Zaldaren.ContentLibrary.Resources.Properties.Resources.AuthorOnProviderFormat, stockMedia.AuthorName, stockMedia.ProviderName);
            }
        }

        public string SortingText => string.Empty;

        public string Id => stockMedia.Id;

        public IObservable<Unit> WhenUpdated { get; }

        /// <summary>
        /// The item owns its bitmap provider and releases it here.
        /// </summary>
        public void Dispose() => bitmapPrimitiveProvider.Dispose();

        public void Execute() => notifier.Accept();

        public void ShowPreview()
        {
            // Analytics is tracked before the preview opens, using the type and search text
            // captured when the item was created.
            analytics.Track("stock-media-preview", stockMedia.GetAnalyticsProperties(stockMediaType, searchQuery));
            videoPreview.Show(stockMedia.DownloadUrl);
        }

        public void ShowAttribution()
        {
            // Callers should check HasAttribution first; without attribution this throws.
            if (!HasAttribution) throw new NotSupportedException();

            // Any exception from parsing the author URL or opening it is discarded, so a malformed
            // link just does nothing.
            try
            {
                urlHandler.Open(new Uri(stockMedia.AuthorUrl), true);
            }
            catch
            {
            }
        }

        public void Select() => selection.Add(stockMedia);

        public void Deselect() => selection.Remove(stockMedia);

        private string GetDisplayText()
        {
            switch (stockMediaType)
            {
                case StockMediaType.Photo:
                case StockMediaType.Background:
                {
                    // Photos and backgrounds need both dimensions; if either is missing, the text
                    // is empty.
                    if (stockMedia.Width.HasValue && stockMedia.Height.HasValue)
                    {
                        return string.Format(Zaldaren.ContentLibrary.Resources.Properties.Resources.StockImageDisplayTextFormat, stockMedia.Width, stockMedia.Height);
                    }

                    return string.Empty;
                }
                case StockMediaType.Icon:
                {
                    return string.Empty;
                }
                case StockMediaType.Video:
                {
                    if (stockMedia.Height.HasValue && stockMedia.Duration.HasValue)
                    {
                        // A height of 720 or more picks the HD format, so 1080 gives HD and 480
                        // gives SD.
                        var videoFormat = stockMedia.Height >= 720
                            ? Zaldaren.ContentLibrary.Resources.Properties.Resources.StockVideoHDDisplayTextFormat
                            : Zaldaren.ContentLibrary.Resources.Properties.Resources.StockVideoSDDisplayTextFormat;

                        return string.Format(videoFormat, stockMedia.Height, stockMedia.Duration.Value.ToFormattedString());
                    }

                    return string.Empty;
                }
                // Any other media type makes the DisplayText getter throw.
                default: throw new ArgumentOutOfRangeException();
            }
        }
    }
}
