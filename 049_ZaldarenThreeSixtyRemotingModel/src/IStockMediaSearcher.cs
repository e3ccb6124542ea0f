/*
 * Searches stock media by text and media type one page at a time, with cancellation, and returns a
 * typed search response.
 */
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Remoting.Model
{
    public interface IStockMediaSearcher
    {
        void SearchAsync(
            string searchText,
            StockMediaType stockMediaType,
            int page,
            MarshalableCancellationToken marshalableCancellationToken,
            MarshalableCompletionSource<IStockMediaSearchResponse> marshalableCompletionSource);
    }
}
