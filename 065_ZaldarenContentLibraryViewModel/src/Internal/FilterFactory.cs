/*
 * Builds one shared filter state and wires the matcher and the item filterer to it, so applying or
 * removing a filter value changes what both report at once. CreateFilterItems builds the view-side
 * filter tree over that same state.
 */
using System;
using System.Collections.Generic;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.ContentLibrary.ViewModel.Internal;

internal sealed class FilterFactory : IFilterFactory
{
    private readonly IFilters filters;
    private readonly IItemFilterer itemFilterer;
    private readonly IFilterMatcher filterMatcher;
    
    public IFilters Filters
    {
        get { return filters; }
    }

    public IItemFilterer ItemFilterer
    {
        get { return itemFilterer; }
    }

    private IFilterMatcher FilterMatcher
    {
        get { return filterMatcher; }
    }

    /// <summary>
    /// Order matters here: the matcher needs the filter state, and the filterer needs the matcher.
    /// </summary>
    public FilterFactory()
    {
        filters = new Filters();
        filterMatcher = new FilterMatcher(filters);
        itemFilterer = new ItemFilterer(filterMatcher);
    }

    /// <summary>
    /// Each call creates a new consistency enforcer that subscribes to the shared state's Updated
    /// event; earlier subscriptions stay attached.
    /// </summary>
    public IEnumerable<IFilterItem> CreateFilterItems(Func<IEnumerable<IEnumerable<IFilterValueReference>>> items, IEnumerable<IFilter> filterList, IUpdateable updateable, ILocalizer localizer, IMetroColorTable colorTable)
    {
        return new FilterItems(filterList, new FilterItemFactory(localizer, new FilterValueItemFactory(filters, new EnabledFilterValueReferences(items, this.FilterMatcher, filters), updateable, localizer, colorTable)), new FiltersConsistencyEnforcer(filters));
    }
}
