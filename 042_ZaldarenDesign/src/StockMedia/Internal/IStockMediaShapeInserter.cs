using Zaldaren.ContentLibrary.ViewModel.StockMedia;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Zaldaren.Design.StockMedia.Internal
{
    /// <summary>
    /// A component the will insert shapes for stock media into the current slide.
    /// </summary>
    public interface IStockMediaShapeInserter
    {
        /// <summary>
        /// Inserts the shapes for the downloaded stock media into the current slide.
        /// </summary>
        /// <param name="downloadedStockMedia">The downloaded stock media.</param>
        /// <returns></returns>
        Task InsertIntoCurrentSlideAsync(IEnumerable<StockMediaResult> downloadedStockMedia);
    }
}
