using System.Collections.Generic;
using System.Linq;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.StockMedia
{
    /// <summary>
    /// How one stock media browser is shown: single or multiple selection, and the media types it
    /// offers. A choice is always needed to accept.
    /// </summary>
    internal sealed class ViewOptions : ViewModel.StockMedia.IViewOptions
    {
        public ViewOptions(bool multiSelect, IEnumerable<StockMediaType> allowedStockMediaTypes)
        {
            MultiSelect = multiSelect;
            AllowedStockMediaTypes = allowedStockMediaTypes?.ToList() ?? new List<StockMediaType>();
        }

        public bool MultiSelect { get; }

        public bool AllowNoSelection => false;

        public IEnumerable<StockMediaType> AllowedStockMediaTypes { get; }
    }
}
