using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.ContentLibrary.ViewModel.StockMedia;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms.ViewModel;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.StockMedia
{
    /// <summary>
    /// The stock media query: the search box, the media type chosen in the combo box, and the
    /// search that Execute starts. Updated is raised when a search is asked for, by Execute or by
    /// choosing another media type; the placeholder text names the chosen type.
    /// </summary>
    internal sealed class StockMediaTextBox : SearchTextBox, IStockMediaQuery
    {
        private static readonly StockMediaType[] DefaultStockMediaTypes =
            { StockMediaType.Photo, StockMediaType.Illustration, StockMediaType.Icon, StockMediaType.Video };

        private List<StockMediaType> allowedStockMediaTypes = DefaultStockMediaTypes.ToList();
        private StockMediaType selected = StockMediaType.Photo;

        public event EventHandler Updated;

        public StockMediaTextBox()
        {
            PlaceholderText = GetPlaceholderText(selected);
        }

        public IEnumerable<Tuple<StockMediaType, string>> Values => allowedStockMediaTypes.ToDisplayNameTuples();

        public StockMediaType Selected
        {
            get => selected;
            set
            {
                if (selected == value)
                {
                    return;
                }

                selected = value;
                PlaceholderText = GetPlaceholderText(value);
                NotifyUpdated();
            }
        }

        /// <summary>
        /// Only the allowed types are offered; a chosen type that is not among them gives way to the
        /// first allowed one.
        /// </summary>
        public void Update(ViewModel.StockMedia.IViewOptions viewOptions)
        {
            var allowed = viewOptions?.AllowedStockMediaTypes?.Where(type => DefaultStockMediaTypes.Contains(type)).ToList();
            allowedStockMediaTypes = allowed?.Any() == true ? allowed : DefaultStockMediaTypes.ToList();
            if (!allowedStockMediaTypes.Contains(selected))
            {
                Selected = allowedStockMediaTypes[0];
            }
        }

        public void Execute() => NotifyUpdated();

        private void NotifyUpdated() => Updated?.Invoke(this, EventArgs.Empty);

        private static string GetPlaceholderText(StockMediaType stockMediaType) => stockMediaType switch
        {
            StockMediaType.Illustration => Resources.Properties.Resources.SearchStockIllustrations,
            StockMediaType.Icon => Resources.Properties.Resources.SearchStockIcons,
            StockMediaType.Video => Resources.Properties.Resources.SearchStockVideos,
            _ => Resources.Properties.Resources.SearchStockPhotos
        };
    }
}
