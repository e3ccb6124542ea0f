/*
 * Applies a set of slide types as the active values of the single filter named "slide_type",
 * replacing whatever filters were applied before.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal.Templates
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Zaldaren.ThreeSixty.Model;

    #endregion

    internal sealed class SlideTypeFilters
    {
        private readonly IFilterFactory filterFactory;
        private readonly IEnumerable<IFilter> slideFilters;

        internal SlideTypeFilters(IFilterFactory filterFactory, IEnumerable<IFilter> slideFilters)
        {
            this.filterFactory = filterFactory;
            this.slideFilters = slideFilters;
        }

        internal void Apply(IEnumerable<SlideType> slideTypes)
        {
            // With no slide types or no filters it returns before clearing, so the existing
            // filters stay in place.
            if (!slideTypes.Any() || !this.slideFilters.Any())
            {
                return;
            }
                       
            // Clearing first means that afterwards only the given slide types are applied.
            this.filterFactory.Filters.Clear();

            // Single throws unless exactly one filter is named "slide_type", ignoring case.
            // Likewise, each slide type must match exactly one value name.
            var slideTypeFilter = this.slideFilters.Single((filter) => filter.Name.Equals("slide_type", StringComparison.OrdinalIgnoreCase));
            foreach (var highlightSlideType in slideTypes)
            {
                this.filterFactory.Filters.Apply(slideTypeFilter, slideTypeFilter.Values.Single((filterValue) => filterValue.Name.Equals(highlightSlideType.FilterValueReference.Value, StringComparison.OrdinalIgnoreCase)));
            }
        }
    }
}
