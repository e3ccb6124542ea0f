/*
 * Browser settings that also remember the applied filters: Save stores them in the properties
 * under a fixed key before the base save, and construction can restore them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.ViewModel.Internal
{
    internal class FilterBrowserSettings : BrowserSettings
    {
        private const string PreviouslyAppliedFilters = "0e1713d39ced4ad2991191b3d3ba3389";

        private readonly IEnumerable<IFilter> availableFilters;

        private readonly IFilters filters;

        public FilterBrowserSettings(IWindowSettings windowSettings, ISortingSelection sortingSelection, IDictionary<string, object> properties, IEnumerable<IFilter> availableFilters, IFilters filters, bool loadFilters) : base(windowSettings, sortingSelection, properties)
        {
            this.availableFilters = availableFilters;
            this.filters = filters;
            if (loadFilters)
            {
                this.LoadFilters();
            }
        }

        public override void Save()
        {
            // Stored before base.Save so that the saved properties include the filters.
            this.Properties[PreviouslyAppliedFilters] = this.filters.Applied;
            base.Save();
        }

        private void LoadFilters()
        {
            if (!this.Properties.TryGetValue(PreviouslyAppliedFilters, out var previousFilters))
            {
                return;
            }

            // The stored value is cast to a dictionary from filter to values; any other stored
            // type throws InvalidCastException.
            foreach (var previouslyAppliedFilter in (IDictionary<IFilter, IList<IFilterValue>>)previousFilters)
            {
                // Filters that are no longer among the available ones are skipped.
                var availableFilter = this.availableFilters.FirstOrDefault(filter => filter.Equals(previouslyAppliedFilter.Key));
                if (availableFilter == null)
                {
                    continue;
                }

                // Only values that the available filter still offers are applied again.
                foreach (var filterValue in previouslyAppliedFilter.Value.Where(previouslyAppliedFilterValue => availableFilter.Values.Any(availableFilterValue => availableFilterValue.Equals(previouslyAppliedFilterValue))))
                {
                    // Passes the stored key, which equals the available filter, rather than the
                    // available instance.
                    this.filters.Apply(previouslyAppliedFilter.Key, filterValue);
                }
            }
        }
    }
}
