/*
 * Lets remote callers run a stock media search on an inner searcher. The request goes through
 * RemoteWorker.Run together with a marshalable cancellation token. The inner response is wrapped
 * in a Remoting StockMediaSearchResponse before it completes the caller's completion source.
 */
using System;
using System.Threading;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Remoting.Model;

namespace Zaldaren.ThreeSixty.Remoting.Server.Internal
{
    internal sealed class StockMediaSearcher : MarshalByRefObject, Remoting.Model.IStockMediaSearcher
    {
        private readonly ThreeSixty.Model.IStockMediaSearcher stockMediaSearcher;

        public StockMediaSearcher(ThreeSixty.Model.IStockMediaSearcher stockMediaSearcher)
        {
            this.stockMediaSearcher = stockMediaSearcher;
        }

        public void SearchAsync(string searchText, StockMediaType stockMediaType, int page, MarshalableCancellationToken marshalableCancellationToken,
            MarshalableCompletionSource<IStockMediaSearchResponse> marshalableCompletionSource)
        {
            // RemoteWorker.Run hands the lambda a CancellationToken, which is passed straight to
            // the inner search. Search text, media type and page go through unchanged.
            RemoteWorker.Run<IStockMediaSearchResponse>(
                async (CancellationToken cancellationToken) =>
                    new Remoting.Model.StockMediaSearchResponse(await stockMediaSearcher
                        .SearchAsync(searchText, stockMediaType, page, cancellationToken)
                        .ConfigureAwait(false)), marshalableCancellationToken, marshalableCompletionSource);
        }
    }
}
