using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.StockMedia
{
    /// <summary>
    /// Remembers, per media type, the last accepted search: its text, how many pages were loaded
    /// and the ids chosen, so that the browser opened again for the same search shows the same
    /// results. The search text is compared without regard to case or surrounding spaces.
    /// </summary>
    internal sealed class StockMediaSavedQueryProvider : IStockMediaSavedQueryProvider
    {
        private readonly Dictionary<StockMediaType, SavedQueryInfo> savedQueries = new Dictionary<StockMediaType, SavedQueryInfo>();

        public IStockMediaSavedQueryInfo GetSavedQueryInfo(StockMediaType stockMediaType, string searchQuery) =>
            savedQueries.TryGetValue(stockMediaType, out var info) &&
            string.Equals(info.SearchQuery, Normalize(searchQuery), StringComparison.OrdinalIgnoreCase)
                ? info
                : null;

        public void SaveQueryInfo(StockMediaType stockMediaType, string searchQuery, int page, IList<string> selectedIds) =>
            savedQueries[stockMediaType] = new SavedQueryInfo(Normalize(searchQuery), page, selectedIds?.ToList() ?? new List<string>());

        private static string Normalize(string searchQuery) => (searchQuery ?? string.Empty).Trim();

        private sealed class SavedQueryInfo : IStockMediaSavedQueryInfo
        {
            public SavedQueryInfo(string searchQuery, int page, IList<string> selectedIds)
            {
                SearchQuery = searchQuery;
                Page = page;
                SelectedIds = selectedIds;
            }

            public string SearchQuery { get; }

            public int Page { get; }

            public IList<string> SelectedIds { get; }
        }
    }
}
