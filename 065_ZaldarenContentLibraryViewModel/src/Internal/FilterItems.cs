/*
 * Turns a list of filters into filter items once and exposes them as a sequence.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.ViewModel.Internal;

internal sealed class FilterItems : IEnumerable<IFilterItem>
{
    private readonly IEnumerable<IFilterItem> filters;

    public FilterItems(IEnumerable<IFilter> filters, IFilterItemFactory filterItemFactory, IFiltersConsistencyEnforcer filtersConsistencyEnforcer)
    {
        // ToList fixes the item instances, so the enforcer below and every later enumeration see
        // the same objects rather than a fresh projection.
        this.filters = filters.Select(filterItemFactory.Create).ToList();
        // Enforcement starts as soon as the collection is constructed.
        filtersConsistencyEnforcer.BeginEnforce(this.filters);
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public IEnumerator<IFilterItem> GetEnumerator()
    {
        return filters.GetEnumerator();
    }
}
