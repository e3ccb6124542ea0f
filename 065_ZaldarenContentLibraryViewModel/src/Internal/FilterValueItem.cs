/*
 * View item for one value of one filter. It reads the applied and enabled state from the shared
 * filter state, changes that state through Apply and Remove, and takes its checkbox colors from a
 * color table.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms.VisualStyles;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.ContentLibrary.ViewModel.Internal;

internal sealed class FilterValueItem : IFilterValueItem
{
    private readonly IFilter filter;
    private readonly IFilterValue filterValue;
    private readonly IFilters filters;
    private readonly IEnumerable<IFilterValueReference> enabledFilterValueReferences;
    private readonly IUpdateable updateable;
    private readonly ILocalizer localizer;
    private readonly IMetroColorTable colorTable;

    /// <summary>
    /// Subscriptions go straight to the shared updateable; this item keeps no handler list of its
    /// own.
    /// </summary>
    public event EventHandler Updated
    {
        add { updateable.Updated += value; }
        remove { updateable.Updated -= value; }
    }

    public string DisplayValue
    {
        get { return localizer.GetLocalization(filterValue.Name); }
    }

    public bool IsApplied
    {
        // ContainsKey guards the indexer, which would otherwise be reached for a filter that has
        // no applied values.
        get { return filters.Applied.ContainsKey(filter) && filters.Applied[filter].Contains(filterValue); }
    }

    public bool IsEnabled
    {
        // An applied value always counts as enabled. Otherwise it is enabled when some reference
        // names both this filter and this value, compared ordinally.
        get { return IsApplied || enabledFilterValueReferences.Any(filterValueReference => filterValueReference.Name.Equals(filter.Name, StringComparison.Ordinal) && filterValueReference.Value.Equals(filterValue.Name, StringComparison.Ordinal)); }
    }

    public FilterValueItem(IFilter filter, IFilterValue filterValue, IFilters filters, IEnumerable<IFilterValueReference> enabledFilterValueReferences, IUpdateable updateable, ILocalizer localizer, IMetroColorTable colorTable)
    {
        this.filter = filter;
        this.filterValue = filterValue;
        this.filters = filters;
        this.enabledFilterValueReferences = enabledFilterValueReferences;
        this.updateable = updateable;
        this.localizer = localizer;
        this.colorTable = colorTable;
    }

    /// <summary>
    /// Each checkbox state maps to a pair: Item1 gives the check mark color and Item2 the text
    /// color.
    /// </summary>
    public Color CalculateCheckColor(CheckBoxState checkBoxState) => colorTable.CheckBoxColors[checkBoxState].Item1;

    public Color CalculateTextColor(CheckBoxState checkBoxState) => colorTable.CheckBoxColors[checkBoxState].Item2;

    public void Apply()
    {
        // With the Filters state built by FilterFactory, this throws InvalidOperationException if
        // the value is already applied; a successful call raises Updated.
        filters.Apply(filter, filterValue);
    }

    public void Remove()
    {
        // With the Filters state built by FilterFactory, this throws InvalidOperationException if
        // the value is not currently applied.
        filters.Remove(filter, filterValue);
    }
}
