/*
 * Runs stock media searches through the injected client and returns the result in one of two
 * shapes. SearchAsync hands back the interface value as the client produced it. JsonSearchAsync
 * rebuilds it as the concrete model response type, which takes a list of concrete StockMedia
 * items. Both pass the page number and cancellation token straight to the client.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.ThreeSixty.Api;
using Zaldaren.ThreeSixty.Model;
using ModelStockMediaSearchResponse = Zaldaren.ThreeSixty.Model.StockMediaSearchResponse;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    internal sealed class StockMediaSearcher : IStockMediaSearcher
    {
        private readonly IStockMediaClient stockMediaClient;
        
        public StockMediaSearcher(IStockMediaClient stockMediaClient)
        {
            this.stockMediaClient = stockMediaClient;
        }

        public async Task<IStockMediaSearchResponse> SearchAsync(string searchText, StockMediaType stockMediaType, int page, CancellationToken cancellationToken)
        {
            IJsonResponse<IStockMediaSearchResponse> jsonGetResponse = await stockMediaClient.GetAsync(searchText, stockMediaType, page, cancellationToken).ConfigureAwait(false);
            // A null Value from the client is returned to the caller unchanged.
            return jsonGetResponse.Value;
        }

        public async Task<ModelStockMediaSearchResponse> JsonSearchAsync(string searchText, StockMediaType stockMediaType, int page, CancellationToken cancellationToken)
        {
            IJsonResponse<IStockMediaSearchResponse> jsonStockMediaSearchResponse = await stockMediaClient.GetAsync(searchText, stockMediaType, page, cancellationToken).ConfigureAwait(false);
            // OfType<StockMedia> drops null entries and any result that is not a StockMedia
            // instance, so the list can be shorter than the client returned. ToList copies the
            // filtered results before they are wrapped.
            return new ModelStockMediaSearchResponse(jsonStockMediaSearchResponse.Value.Results.OfType<StockMedia>().ToList(), jsonStockMediaSearchResponse.Value.MoreResultsAvailable);
        }
    }
}
