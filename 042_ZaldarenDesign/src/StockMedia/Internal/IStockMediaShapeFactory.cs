using Zaldaren.ContentLibrary.ViewModel.StockMedia;
using System.Threading.Tasks;

namespace Zaldaren.Design.StockMedia.Internal
{
    /// <summary>
    /// A component that will create shapes.
    /// </summary>
    internal interface IStockMediaShapeFactory
    {
        /// <summary>
        /// Creates a shape from the stock media asset.
        /// </summary>
        /// <param name="stockMediaResult">The stock media result.</param>
        /// <returns></returns>
        Task<IShape> CreateAsync(StockMediaResult stockMediaResult);
    }
}
