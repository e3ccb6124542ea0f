/*
 * Attaches a handler to the filter state's Updated event. After each change the handler walks
 * every value item of the given filter items and calls Remove on those its IsApplied and IsEnabled
 * test selects. The handler is never detached.
 */
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.ContentLibrary.ViewModel.Internal;

internal sealed class FiltersConsistencyEnforcer : IFiltersConsistencyEnforcer
{
    private readonly IFilters filters;

    public FiltersConsistencyEnforcer(IFilters filters)
    {
        this.filters = filters;
    }

    public void BeginEnforce(IEnumerable<IFilterItem> filterItems)
    {
        filters.Updated += (sender, args) =>
                           {
                               // The query is lazy and reads each item's state at event time, and
                               // any Remove call raises Updated again.
                               foreach (IFilterValueItem filterValueItem in filterItems.SelectMany(filterItem => filterItem.Items.Where(f => f.IsApplied && !f.IsEnabled)))
                               {
                                   filterValueItem.Remove();
                               }
                           };
    }
}
