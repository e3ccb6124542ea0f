/*
 * Wraps another IStockMediaSearchResponse and forwards both members to it on every read, so no
 * results are copied here.
 */
using System.Collections.Generic;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    internal sealed class StockMediaSearchResponse : IStockMediaSearchResponse
    {
        private readonly IStockMediaSearchResponse stockMediaSearchResponse;

        public IEnumerable<IStockMedia> Results => stockMediaSearchResponse.Results;
        public bool MoreResultsAvailable => stockMediaSearchResponse.MoreResultsAvailable;

        public StockMediaSearchResponse(IStockMediaSearchResponse stockMediaSearchResponse)
        {
            this.stockMediaSearchResponse = stockMediaSearchResponse;
        }
    }
}
