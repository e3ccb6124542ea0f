/*
 * Decides whether an item, given as its filter-value references, passes the filters applied in the
 * shared state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.ViewModel.Internal;

internal sealed class FilterMatcher : IFilterMatcher
{
    private readonly IFilters filters;

    public FilterMatcher(IFilters filters)
    {
        this.filters = filters;
    }

    public bool IsMatch(IEnumerable<IFilterValueReference> filterValueReferences)
    {
        // Reads filters.Applied at call time, so the answer follows the latest Apply or Remove.
        return IsMatch(filters.Applied, filterValueReferences);
    }

    public bool IsMatchIgnoreFilter(IFilter filter, IEnumerable<IFilterValueReference> filterValueReferences)
    {
        // Runs the same test with one filter left out, so references for that filter no longer
        // affect the result.
        IEnumerable<KeyValuePair<IFilter, IList<IFilterValue>>> sourceFiltersIgnoringCurrentFilter = filters.Applied.Where(pair => !pair.Key.Equals(filter));
        return IsMatch(sourceFiltersIgnoringCurrentFilter, filterValueReferences);
    }

    private static bool IsMatch(IEnumerable<KeyValuePair<IFilter, IList<IFilterValue>>> sourceFilters, IEnumerable<IFilterValueReference> filterValueReferences)
    {
        // Values within one filter are ORed and filters are ANDed, with names compared ordinally.
        // Example: applied Color=[Red, Blue] and Size=[Large]; references (Color, Red) and (Size,
        // Small) pass Color but fail Size, giving false. With nothing applied, All sees no
        // elements and returns true.
        return sourceFilters.Select(keyValuePair => new { keyValuePair, filterName = keyValuePair.Key.Name })
                            .Select(source => new { source, appliedFilterValueReferences = filterValueReferences.Where(filterValueReference => filterValueReference.Name.Equals(source.filterName, StringComparison.Ordinal)).ToList() })
                            .Select(pair => pair.source.keyValuePair.Value.Any(appliedFilterValue => pair.appliedFilterValueReferences.Any(filterValueReference => filterValueReference.Value.Equals(appliedFilterValue.Name, StringComparison.Ordinal))))
                            .All(match => match);
    }
}
