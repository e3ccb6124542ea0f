using System;
using System.Threading.Tasks;
using Zaldaren.ContentLibrary.ViewModel.StockMedia;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.StockMedia
{
    /// <summary>
    /// The "load more results" button under the stock media results: shown while the search has
    /// more results to give and no search runs; clicking it loads the next page.
    /// </summary>
    internal sealed class StockMediaLoadMoreButton : IUpdateableButton
    {
        private readonly IStockMediaItems items;
        private bool visible;

        public event EventHandler Updated;
        public event EventHandler VisibleChanged;
        public event EventHandler EnabledChanged;

        public StockMediaLoadMoreButton(IStockMediaItems items)
        {
            this.items = items;
            visible = IsVisible;
            items.Updated += Items_Updated;
        }

        public bool Visible => visible;

        public bool Enabled => true;

        public string Text => Resources.Properties.Resources.LoadMoreResults;

        public Task ExecuteAsync()
        {
            items.LoadMore();
            return Task.CompletedTask;
        }

        private bool IsVisible => items.HasMoreAvailable && items.SearchState == StockMediaSearchState.SearchCompleted;

        private void Items_Updated(object sender, EventArgs e)
        {
            var wasVisible = visible;
            visible = IsVisible;
            if (wasVisible != visible)
            {
                VisibleChanged?.Invoke(this, EventArgs.Empty);
            }

            Updated?.Invoke(this, EventArgs.Empty);
        }
    }
}
