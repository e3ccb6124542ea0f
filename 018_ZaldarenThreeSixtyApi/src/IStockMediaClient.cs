using System.Threading;
using System.Threading.Tasks;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Api
{
    /// Performs search and download requests on stock media
    public interface IStockMediaClient : IJsonClient<IStockMediaSearchResponse>
    {
        /// Returns up to 24 stock media items per page.
        /// A negative page value will fetch items from the end (newest) of the search results.
        Task<IJsonResponse<IStockMediaSearchResponse>> GetAsync (string searchText, StockMediaType stockMediaType, int page, CancellationToken cancellationToken);
    }
}
