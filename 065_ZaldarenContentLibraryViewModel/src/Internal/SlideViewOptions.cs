/*
 * Fixed view options for the slide library. It offers publish date, alphabetical and recently used
 * sorting, with publish date as both the default and the fallback. Filters, search and sorting are
 * shown, while the context menu and state indicators are not. An empty selection is allowed, and
 * multi-select comes from the caller.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal
{
    using System.Collections.Generic;

    public sealed class SlideViewOptions : IContentLibraryViewOptions, ISortingViewOptions
    {
        private readonly bool multiSelect;

        public SlideViewOptions(bool multiSelect)
        {
            this.multiSelect = multiSelect;
        }

        /// <summary>
        /// Builds a new list on each read, in this display order.
        /// </summary>
        public IEnumerable<Sorting> AvailableSortings => new List<Sorting>
        {
            Sorting.PublishDate,
            Sorting.Alphabetical,
            Sorting.RecentlyUsed
        };

        public Sorting DefaultSorting => Sorting.PublishDate;

        public Sorting FallbackSorting => Sorting.PublishDate;

        public StateIndicators StateIndicators => StateIndicators.None;

        public bool ShowContextMenu => false;

        public bool ShowFilters => true;

        public bool ShowSearch => true;

        public bool ShowSorting => true;

        public bool MultiSelect => multiSelect;

        public bool AllowNoSelection => true;
    }
}
