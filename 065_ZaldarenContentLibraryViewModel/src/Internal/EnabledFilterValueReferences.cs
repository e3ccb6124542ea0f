/*
 * Yields the filter value references that remain selectable under the applied filters, recomputed
 * by calling the items delegate on each enumeration.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.ViewModel.Internal
{
    internal sealed class EnabledFilterValueReferences : IEnumerable<IFilterValueReference>
    {
        private readonly Func<IEnumerable<IEnumerable<IFilterValueReference>>> items;
        private readonly IFilterMatcher filterMatcher;
        private readonly IFilters filters;

        public EnabledFilterValueReferences(Func<IEnumerable<IEnumerable<IFilterValueReference>>> items, IFilterMatcher filterMatcher, IFilters filters)
        {
            this.items = items;
            this.filterMatcher = filterMatcher;
            this.filters = filters;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<IFilterValueReference> GetEnumerator()
        {
            return items().Aggregate(
                new HashSet<IFilterValueReference>(),
                (set, item) =>
                {
                    // Turned into a list so the group is enumerated only once for the match tests
                    // and the union.
                    var filterValueReferences = item.ToList();
                    if (filterMatcher.IsMatch(filterValueReferences))
                    {
                        // A group that matches all applied filters contributes all of its
                        // references.
                        set.UnionWith(filterValueReferences);
                        return set;
                    }

                    // Otherwise a reference is kept only if an applied filter has its name and the
                    // group would match with that filter ignored, so the other values of that
                    // filter are still offered.
                    set.UnionWith(filterValueReferences.Where(reference => filters.Applied.Keys.Where(filter => filter.Name.Equals(reference.Name, StringComparison.Ordinal)).Any(filter => filterMatcher.IsMatchIgnoreFilter(filter, filterValueReferences))));
                    return set;
                }).ToList().GetEnumerator();
        }
    }
}
