using Zaldaren.ContentLibrary.ViewModel.StockMedia;
using System.Threading.Tasks;

namespace Zaldaren.Design.StockMedia
{
    /// <summary>
    /// A component that creates temporary files for stock media.
    /// </summary>
    public interface IStockMediaFileFactory
    {
        /// <summary>
        /// Creates the temporary file.
        /// </summary>
        /// <param name="stockMediaResult">The stock media result.</param>
        /// <returns></returns>
        Task<string> CreateTempFileAsync(StockMediaResult stockMediaResult);
    }
}
