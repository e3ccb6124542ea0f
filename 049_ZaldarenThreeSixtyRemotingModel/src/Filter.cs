using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Remoting.Model
{
    /// <summary>
    /// Serializable version of <see cref="IFilter" />: filters are equal when their names match,
    /// ignoring case.
    /// </summary>
    [Serializable]
    public sealed class Filter : IFilter
    {
        /// <summary>Constructs <see cref="Filter" /> from the filter to copy.</summary>
        public Filter(IFilter filter)
        {
            Name = filter.Name;
            Values = filter.Values.Select(value => new FilterValue(value)).ToList();
        }

        public string Name { get; private set; }

        public IEnumerable<IFilterValue> Values { get; private set; }

        public override bool Equals(object obj) => Equals(obj as IFilter);

        public bool Equals(IFilter other) => other != null && string.Equals(Name, other.Name, StringComparison.OrdinalIgnoreCase);

        public override int GetHashCode() => Name?.ToUpperInvariant().GetHashCode() ?? 0;
    }
}
