/*
 * Declares how a stock media search is saved and restored: it stores the page and the selected ids
 * for a stock media type and query, and returns saved query info for that type and query.
 */
using Zaldaren.ThreeSixty.Model;
using System.Collections.Generic;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.StockMedia
{
    internal interface IStockMediaSavedQueryProvider
    {
        IStockMediaSavedQueryInfo GetSavedQueryInfo(StockMediaType stockMediaType, string searchQuery);

        void SaveQueryInfo(StockMediaType stockMediaType, string searchQuery, int page, IList<string> selectedIds);
    }
}
