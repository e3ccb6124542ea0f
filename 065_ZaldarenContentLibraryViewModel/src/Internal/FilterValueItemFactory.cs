/*
 * Creates filter value items that share one filter state, one enabled-reference sequence, one
 * updateable, one localizer and one color table; only the filter and value passed to Create
 * differ. Every item holds that same sequence object and enumerates it again on each IsEnabled
 * read.
 */
using System.Collections.Generic;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.ContentLibrary.ViewModel.Internal;

internal sealed class FilterValueItemFactory : IFilterValueItemFactory
{
    private readonly IFilters filters;
    private readonly IEnumerable<IFilterValueReference> enabledFilterValueReferences;
    private readonly IUpdateable updateable;
    private readonly ILocalizer localizer;
    private readonly IMetroColorTable colorTable;

    public FilterValueItemFactory(IFilters filters, IEnumerable<IFilterValueReference> enabledFilterValueReferences, IUpdateable updateable, ILocalizer localizer, IMetroColorTable colorTable)
    {
        this.filters = filters;
        this.enabledFilterValueReferences = enabledFilterValueReferences;
        this.updateable = updateable;
        this.localizer = localizer;
        this.colorTable = colorTable;
    }

    public IFilterValueItem Create(IFilter filter, IFilterValue filterValue)
    {
        return new FilterValueItem(filter, filterValue, filters, enabledFilterValueReferences, updateable, localizer, colorTable);
    }
}
