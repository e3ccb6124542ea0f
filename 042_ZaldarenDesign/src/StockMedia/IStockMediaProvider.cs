using Zaldaren.ContentLibrary.ViewModel.StockMedia;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Video;
using Zaldaren.ThreeSixty.Model;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Zaldaren.Design.StockMedia
{
    /// <summary>
    /// Service for inserting stock media into the current slide's placeholders
    /// </summary>
    public interface IStockMediaProvider
    {
        /// <summary>
        /// Inserts the stock media result into current slides placeholders
        /// </summary>
        /// <returns></returns>
        Task InsertIntoCurrentSlideAsync(StockMediaType stockMediaType);

        /// <summary>
        /// Broadcast the stock media selected to the stock media dialog so the user can choose one of the images.
        /// </summary>
        /// <param name="placeholder">The placeholder.</param>
        /// <param name="stockMediaTypes">The stock media types.</param>
        /// <returns></returns>
        Task InsertIntoPlaceholderAsync(IPlaceholder placeholder, IEnumerable<StockMediaType> stockMediaTypes);

        /// <summary>
        /// Gets the images and translates the result to an image container and image description.
        /// </summary>
        /// <returns></returns>
        Task<IEnumerable<Tuple<IImageContainer,string>>> GetImagesAsync(bool multiSelect = false);
        /// <summary>
        /// Gets the Video files.
        /// </summary>
        /// <param name="multiSelect">if set to <c>true</c> [multi select].</param>
        /// <returns></returns>
        Task<IEnumerable<VideoResult>> GetVideoFilesAsync(bool multiSelect = false);
        /// <summary>
        /// Gets the assets from the stock media library.
        /// </summary>
        /// <param name="stockMediaType">Type of the stock media.</param>
        /// <param name="multiSelect">if set to <c>true</c> [multi select].</param>
        /// <param name="allowedStockMediaTypes">The allowed stock media types.</param>
        /// <returns></returns>
        Task<IEnumerable<StockMediaResult>> GetAsync(StockMediaType? stockMediaType, bool multiSelect, IEnumerable<StockMediaType> allowedStockMediaTypes);
    }
}
