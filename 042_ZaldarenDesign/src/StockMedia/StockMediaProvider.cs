using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Zaldaren.ContentLibrary.View;
using Zaldaren.ContentLibrary.ViewModel.StockMedia;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.StockMedia.Internal;
using Zaldaren.Design.Video;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.StockMedia
{
    /// <summary>
    /// Opens the content library's stock media browser (after asking the 360 service whether stock
    /// media can be had) and hands the downloaded items on: as shapes on the current slide, into a
    /// placeholder, or as pictures and video files for the caller. The downloaded streams are closed
    /// once they have been used.
    /// </summary>
    internal sealed class StockMediaProvider : IStockMediaProvider
    {
        /// <summary>The stock media types that make shapes on a slide.</summary>
        private static readonly StockMediaType[] InsertableTypes = ((StockMediaType[])Enum.GetValues(typeof(StockMediaType)))
            .Except(new[] { StockMediaType.Character, StockMediaType.ThreeSixtyDegreeMediaIcon }).ToArray();

        private readonly IWaitCursor waitCursor;
        private readonly Func<IView> contentLibraryViewFunc;
        private readonly Func<IWin32Window> parentWindowFunc;
        private readonly Func<Task<ConnectionStatus>> connectionStatusFunc;
        private readonly IStockMediaShapeInserter stockMediaShapeInserter;
        private readonly IStockImageFactory stockImageFactory;
        private readonly IStockMediaFileFactory stockMediaFileFactory;
        private readonly IPlaceholderItemInserter placeholderItemInserter;
        private readonly IShapeNameCalculator shapeNameCalculator;
        private readonly IAssetNameCalculator assetNameCalculator;

        public StockMediaProvider(IWaitCursor waitCursor,
            Func<IView> contentLibraryViewFunc,
            Func<IWin32Window> parentWindowFunc,
            Func<Task<ConnectionStatus>> connectionStatusFunc,
            IStockMediaShapeInserter stockMediaShapeInserter,
            IStockImageFactory stockImageFactory,
            IStockMediaFileFactory stockMediaFileFactory,
            IPlaceholderItemInserter placeholderItemInserter,
            IShapeNameCalculator shapeNameCalculator,
            IAssetNameCalculator assetNameCalculator)
        {
            this.waitCursor = waitCursor ?? throw new ArgumentNullException(nameof(waitCursor));
            this.contentLibraryViewFunc = contentLibraryViewFunc ?? throw new ArgumentNullException(nameof(contentLibraryViewFunc));
            this.parentWindowFunc = parentWindowFunc ?? throw new ArgumentNullException(nameof(parentWindowFunc));
            this.connectionStatusFunc = connectionStatusFunc ?? throw new ArgumentNullException(nameof(connectionStatusFunc));
            this.stockMediaShapeInserter = stockMediaShapeInserter;
            this.stockImageFactory = stockImageFactory ?? throw new ArgumentNullException(nameof(stockImageFactory));
            this.stockMediaFileFactory = stockMediaFileFactory ?? throw new ArgumentNullException(nameof(stockMediaFileFactory));
            // The provider made for a caller that only picks media has no inserter and no name
            // calculators; the display names then fall back to the search query.
            this.placeholderItemInserter = placeholderItemInserter;
            this.shapeNameCalculator = shapeNameCalculator;
            this.assetNameCalculator = assetNameCalculator;
        }

        public async Task InsertIntoCurrentSlideAsync(StockMediaType stockMediaType)
        {
            var results = (await GetAsync(stockMediaType, true, InsertableTypes).ConfigureAwait(true)).ToList();
            try
            {
                if (results.Any() && stockMediaShapeInserter != null)
                {
                    await stockMediaShapeInserter.InsertIntoCurrentSlideAsync(results).ConfigureAwait(true);
                }
            }
            finally
            {
                CloseStreams(results);
            }
        }

        public async Task InsertIntoPlaceholderAsync(IPlaceholder placeholder, IEnumerable<StockMediaType> stockMediaTypes)
        {
            var result = (await GetAsync(null, false, stockMediaTypes).ConfigureAwait(true)).FirstOrDefault();
            if (result == null || placeholderItemInserter == null)
            {
                return;
            }

            var displayName = GetAssetName(result);
            switch (result.StockMediaType)
            {
                case StockMediaType.Video:
                    try
                    {
                        placeholderItemInserter.InsertPlaceholderVideo(placeholder, await StockMediaShapeFactory.CreateVideoFileAsync(result).ConfigureAwait(true), displayName);
                    }
                    finally
                    {
                        result.CloseStream();
                    }

                    break;
                case StockMediaType.Diagram:
                    // A vector drawing goes in through its file, so it stays a vector shape.
                    try
                    {
                        placeholderItemInserter.InsertPlaceholderImage(placeholder,
                            await stockMediaFileFactory.CreateTempFileAsync(result).ConfigureAwait(true),
                            Properties.Resources.InsertPictureCommandTransactionName);
                    }
                    finally
                    {
                        result.CloseStream();
                    }

                    break;
                default:
                    // The picture takes the container, which holds the download stream, and disposes it.
                    placeholderItemInserter.InsertPlaceholderImage(placeholder, stockImageFactory.Create(result), displayName,
                        Properties.Resources.InsertPictureCommandTransactionName);
                    break;
            }
        }

        public async Task<IEnumerable<Tuple<IImageContainer, string>>> GetImagesAsync(bool multiSelect = false)
        {
            // Each picture keeps its download stream open for its lifetime; the caller disposes it.
            var results = await GetAsync(StockMediaType.Photo, multiSelect, new[] { StockMediaType.Photo, StockMediaType.Illustration }).ConfigureAwait(true);
            return results.Select(result => Tuple.Create(stockImageFactory.Create(result), GetAssetName(result))).ToList();
        }

        public async Task<IEnumerable<VideoResult>> GetVideoFilesAsync(bool multiSelect = false)
        {
            var results = (await GetAsync(StockMediaType.Video, multiSelect, new[] { StockMediaType.Video }).ConfigureAwait(true)).ToList();
            try
            {
                var videos = new List<VideoResult>();
                foreach (var result in results)
                {
                    videos.Add(new VideoResult(await StockMediaShapeFactory.CreateVideoFileAsync(result).ConfigureAwait(true), GetAssetName(result)));
                }

                return videos;
            }
            finally
            {
                CloseStreams(results);
            }
        }

        /// <summary>
        /// Nothing is shown when the user closes the browser without choosing: the result is then empty.
        /// </summary>
        public async Task<IEnumerable<StockMediaResult>> GetAsync(StockMediaType? stockMediaType, bool multiSelect, IEnumerable<StockMediaType> allowedStockMediaTypes)
        {
            ConnectionStatus connectionStatus;
            using (waitCursor.Show())
            {
                connectionStatus = await connectionStatusFunc().ConfigureAwait(true);
            }

            return contentLibraryViewFunc().AddStockMedia(parentWindowFunc(), connectionStatus, stockMediaType, multiSelect,
                       allowedStockMediaTypes ?? InsertableTypes)
                   ?? Enumerable.Empty<StockMediaResult>();
        }

        private string GetAssetName(StockMediaResult result) =>
            assetNameCalculator?.CalculateDisplayName(result) ?? shapeNameCalculator?.CalculateDisplayName(result) ?? result.SearchQuery;

        private static void CloseStreams(IEnumerable<StockMediaResult> results)
        {
            foreach (var result in results)
            {
                result.CloseStream();
            }
        }
    }
}
