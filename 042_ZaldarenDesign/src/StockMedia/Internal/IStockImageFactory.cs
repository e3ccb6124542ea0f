using Zaldaren.ContentLibrary.ViewModel.StockMedia;

namespace Zaldaren.Design.StockMedia.Internal
{
    /// <summary>
    /// A component that will create image containers.
    /// </summary>
    internal interface IStockImageFactory
    {
        /// <summary>
        /// Creates the image container from stock media.
        /// </summary>
        /// <param name="stockMediaResult">The stock media result.</param>
        /// <returns></returns>
        IImageContainer Create(StockMediaResult stockMediaResult);
    }
}
