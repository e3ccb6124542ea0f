/*
 * Records which values of which filters are applied, as a map from each filter to its applied
 * values, and raises Updated synchronously after every successful change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.ViewModel.Internal;

internal sealed class Filters : IFilters, IUpdateable
{
    /// <summary>
    /// Apply and Remove keep every list non-empty, because a filter whose last value is removed is
    /// dropped from the map. An empty list would make the matcher's Any test fail for every item.
    /// </summary>
    private readonly Dictionary<IFilter, IList<IFilterValue>> applied = new Dictionary<IFilter, IList<IFilterValue>>();

    public event EventHandler Updated;

    public IReadOnlyDictionary<IFilter, IList<IFilterValue>> Applied
    {
        get { return applied; }
    }

    public void Apply(IFilter filter, IFilterValue filterValue)
    {
        if (!applied.ContainsKey(filter))
        {
            applied.Add(filter, new List<IFilterValue>());
        }
        else if (applied[filter].Contains(filterValue))
        {
            // Applying the same value twice is rejected, so each list holds distinct values.
            throw new InvalidOperationException();
        }
        applied[filter].Add(filterValue);
        NotifyUpdated();
    }

    public void Remove(IFilter filter, IFilterValue filterValue)
    {
        IList<IFilterValue> appliedFilterValues;
        if (!applied.TryGetValue(filter, out appliedFilterValues) || !appliedFilterValues.Contains(filterValue))
        {
            // Removing a value that is not applied throws and raises no event.
            throw new InvalidOperationException();
        }
        appliedFilterValues.Remove(filterValue);
        if (!appliedFilterValues.Any())
        {
            applied.Remove(filter);
        }
        NotifyUpdated();
    }

    public void Clear()
    {
        applied.Clear();
        // Raised even when nothing was applied.
        NotifyUpdated();
    }

    private void NotifyUpdated()
    {
        OnUpdated(EventArgs.Empty); 
    }

    private void OnUpdated(EventArgs eventArgs)
    {
        EventHandler handler = Updated;
        if (handler != null) { handler(this, eventArgs); }
    }
}
