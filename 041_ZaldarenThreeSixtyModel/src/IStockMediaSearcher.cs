/*
 * Searches stock media by text, media type and page number, returning either the interface or the
 * concrete response type.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Model;

public interface IStockMediaSearcher
{
  Task<IStockMediaSearchResponse> SearchAsync(string searchText, StockMediaType stockMediaType, int page, CancellationToken cancellationToken);
  Task<StockMediaSearchResponse> JsonSearchAsync(string searchText, StockMediaType stockMediaType, int page, CancellationToken cancellationToken);
}
