/*
 * Lazily keeps the items whose filter-value references match the applied filters. Cast requires
 * each kept element to also be an IItem, or enumeration throws InvalidCastException.
 */
using System.Collections.Generic;
using System.Linq;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.ViewModel.Internal;

internal sealed class ItemFilterer : IItemFilterer
{
    private readonly IFilterMatcher filterMatcher;

    public ItemFilterer(IFilterMatcher filterMatcher)
    {
        this.filterMatcher = filterMatcher;
    }

    public IEnumerable<IItem> Filter(IEnumerable<IEnumerable<IFilterValueReference>> items)
    {
        return items.Where(filteredItem => filterMatcher.IsMatch(filteredItem)).Cast<IItem>();
    }
}
