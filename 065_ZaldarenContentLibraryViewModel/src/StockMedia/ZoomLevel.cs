/*
 * Stock media zoom control that is enabled only while no search is running and at least one item
 * is present; every item update raises the enabled-changed notification so views re-read Enabled.
 */
using Zaldaren.ContentLibrary.ViewModel.Internal;
using System.Linq;

namespace Zaldaren.ContentLibrary.ViewModel.StockMedia
{
    internal sealed class ZoomLevel : Internal.ZoomLevel
    {
        private readonly IStockMediaItems stockMediaItems;

        public override bool Enabled => stockMediaItems.SearchState != StockMediaSearchState.Searching && stockMediaItems.Any();

        public ZoomLevel(ISettings settings, IStockMediaItems stockMediaItems) : base(settings)
        {
            this.stockMediaItems = stockMediaItems;
            this.stockMediaItems.Updated += (sender, args) =>
            {
                NotifyEnabledChanged();
            };
        }
    }
}
