/*
 * No-results overlay for content library tables; its subtext mentions search terms only when
 * ShowSearch is set.
 */
using Zaldaren.ContentLibrary.ViewModel;

namespace Zaldaren.ContentLibrary.View.Internal
{
    internal sealed class ContentLibraryNoResultsLayer : NoResultsLayer
    {
        private readonly IContentLibraryViewOptions viewOptions;

        protected override string Subtext => viewOptions.ShowSearch
            ? ContentLibrary.Resources.Properties.Resources.PleaseAdjustYourFiltersAndSearchTerms
            : ContentLibrary.Resources.Properties.Resources.PleaseAdjustYourFilters;

        /// <summary>
        /// Stores the options; Subtext reads ShowSearch each time it is asked.
        /// </summary>
        public ContentLibraryNoResultsLayer(Table table, IContentLibraryViewOptions viewOptions) : base(table) => this.viewOptions = viewOptions;
    }
}
