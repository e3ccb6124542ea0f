/*
 * Presents one filter as a localized name plus one value item per filter value.
 */
using System.Collections.Generic;
using System.Linq;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.ViewModel.Internal;

internal sealed class FilterItem : IFilterItem
{
    private readonly IFilter filter;
    private readonly ILocalizer localizer;
    private readonly List<IFilterValueItem> items;

    public string DisplayName
    {
        // The name is looked up again on each read, not stored.
        get { return localizer.GetLocalization(filter.Name); }
    }

    public IEnumerable<IFilterValueItem> Items
    {
        get { return items; }
    }

    public FilterItem(IFilter filter, ILocalizer localizer, IFilterValueItemFactory filterValueItemFactory)
    {
        this.filter = filter;
        this.localizer = localizer;
        // The value items are created once here, in the order of filter.Values, and every later
        // read of Items returns this same list.
        items = filter.Values.Select(filterValue => filterValueItemFactory.Create(filter, filterValue)).ToList();
    }
}
