/*
 * Hands the same localizer and value-item factory to every FilterItem it creates, so all filters
 * share one set of dependencies and only the filter passed to Create differs.
 */
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.ViewModel.Internal;

internal sealed class FilterItemFactory : IFilterItemFactory
{
    private readonly ILocalizer localizer;
    private readonly IFilterValueItemFactory filterValueItemFactory;

    public FilterItemFactory(ILocalizer localizer, IFilterValueItemFactory filterValueItemFactory)
    {
        this.localizer = localizer;
        this.filterValueItemFactory = filterValueItemFactory;
    }

    public IFilterItem Create(IFilter filter)
    {
        return new FilterItem(filter, localizer, filterValueItemFactory);
    }
}
