using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.ContentLibrary.ViewModel.StockMedia;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.StockMedia
{
    /// <summary>
    /// The results of the stock media search: each time the query asks for a search, the results
    /// so far are dropped and the first page is searched (as many pages as were loaded when the same
    /// search was last accepted); LoadMore adds the next page. A search still running when a new one
    /// starts is cancelled and its results are ignored. A finished search that found nothing is in
    /// the NoResults state.
    /// </summary>
    internal sealed class StockMediaItems : IStockMediaItems
    {
        private const float PictureAspectRatio = 4f / 3f;
        private const float VideoAspectRatio = 16f / 9f;
        private const int VideoTextHeight = 20;

        private readonly IStockMediaQuery stockMediaQuery;
        private readonly IStockMediaSearcher stockMediaSearcher;
        private readonly IStockMediaItemFactory stockMediaItemFactory;
        private readonly IErrorMessageProvider errorMessageProvider;
        private readonly IStockMediaSavedQueryProvider stockMediaSavedQueryProvider;
        private readonly List<IItem> items = new List<IItem>();
        private readonly List<IStockMedia> results = new List<IStockMedia>();
        private CancellationTokenSource searchCancellation;
        private StockMediaType searchedType;
        private string searchedText = string.Empty;
        private int page;

        public event EventHandler Updated;

        public StockMediaItems(IStockMediaQuery stockMediaQuery, IStockMediaSearcher stockMediaSearcher, IStockMediaItemFactory stockMediaItemFactory,
            IErrorMessageProvider errorMessageProvider, IStockMediaSavedQueryProvider stockMediaSavedQueryProvider)
        {
            this.stockMediaQuery = stockMediaQuery;
            this.stockMediaSearcher = stockMediaSearcher;
            this.stockMediaItemFactory = stockMediaItemFactory;
            this.errorMessageProvider = errorMessageProvider;
            this.stockMediaSavedQueryProvider = stockMediaSavedQueryProvider;
            searchedType = stockMediaQuery.Selected;
            stockMediaQuery.Updated += StockMediaQuery_Updated;
        }

        public StockMediaSearchState SearchState { get; private set; } = StockMediaSearchState.NothingToSearch;

        public string ErrorMessage { get; private set; } = string.Empty;

        public bool HasMoreAvailable { get; private set; }

        public float ItemAspectRatio => searchedType == StockMediaType.Video ? VideoAspectRatio : searchedType == StockMediaType.Icon ? 1f : PictureAspectRatio;

        public int ItemTextHeight => searchedType == StockMediaType.Video ? VideoTextHeight : 0;

        public IEnumerator<IItem> GetEnumerator() => items.ToList().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public void LoadMore()
        {
            if (!HasMoreAvailable || SearchState != StockMediaSearchState.SearchCompleted)
            {
                return;
            }

            SearchAsync(page + 1, page + 1, StockMediaSearchState.SearchingMore).Forget();
        }

        public void SaveQueryInfo(ISelection<IStockMedia> selection)
        {
            if (string.IsNullOrWhiteSpace(searchedText))
            {
                return;
            }

            stockMediaSavedQueryProvider.SaveQueryInfo(searchedType, searchedText, page, selection.Current.Select(stockMedia => stockMedia.Id).ToList());
        }

        public void Dispose()
        {
            stockMediaQuery.Updated -= StockMediaQuery_Updated;
            searchCancellation?.Cancel();
            searchCancellation?.Dispose();
            searchCancellation = null;
            ClearItems();
        }

        private void StockMediaQuery_Updated(object sender, EventArgs e)
        {
            searchCancellation?.Cancel();
            ClearItems();
            searchedType = stockMediaQuery.Selected;
            searchedText = (stockMediaQuery.Text ?? string.Empty).Trim();
            page = 0;
            HasMoreAvailable = false;
            ErrorMessage = string.Empty;
            if (searchedText.Length == 0)
            {
                SearchState = StockMediaSearchState.NothingToSearch;
                NotifyUpdated();
                return;
            }

            var lastPage = Math.Max(1, stockMediaSavedQueryProvider.GetSavedQueryInfo(searchedType, searchedText)?.Page ?? 1);
            SearchAsync(1, lastPage, StockMediaSearchState.Searching).Forget();
        }

        private async Task SearchAsync(int firstPage, int lastPage, StockMediaSearchState searchState)
        {
            searchCancellation?.Dispose();
            var cancellation = searchCancellation = new CancellationTokenSource();
            var type = searchedType;
            var text = searchedText;
            SearchState = searchState;
            NotifyUpdated();
            try
            {
                for (var next = firstPage; next <= lastPage; next++)
                {
                    var response = await stockMediaSearcher.SearchAsync(text, type, next, cancellation.Token).ConfigureAwait(true);
                    if (cancellation.IsCancellationRequested)
                    {
                        return;
                    }

                    page = next;
                    HasMoreAvailable = response?.MoreResultsAvailable ?? false;
                    foreach (var stockMedia in response?.Results ?? Enumerable.Empty<IStockMedia>())
                    {
                        // A result the service gives again on a later page is shown once.
                        if (results.Any(result => result.Id == stockMedia.Id))
                        {
                            continue;
                        }

                        results.Add(stockMedia);
                        items.Add(stockMediaItemFactory.Create(stockMedia, type, text));
                    }

                    if (!HasMoreAvailable)
                    {
                        break;
                    }
                }

                SearchState = items.Count == 0 ? StockMediaSearchState.NoResults : StockMediaSearchState.SearchCompleted;
            }
            catch (OperationCanceledException) when (cancellation.IsCancellationRequested)
            {
                return;
            }
            catch (Exception exception) when (!cancellation.IsCancellationRequested)
            {
                ErrorMessage = errorMessageProvider.GetErrorMessage(exception);
                SearchState = StockMediaSearchState.Error;
            }

            NotifyUpdated();
        }

        private void ClearItems()
        {
            foreach (var item in items)
            {
                item.Dispose();
            }

            items.Clear();
            results.Clear();
        }

        private void NotifyUpdated() => Updated?.Invoke(this, EventArgs.Empty);
    }
}
