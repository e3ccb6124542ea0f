using System;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Remoting.Model
{
    /// <summary>
    /// Serializable version of <see cref="IFilterValue" />: values are equal when their names
    /// match, ignoring case.
    /// </summary>
    [Serializable]
    public sealed class FilterValue : IFilterValue
    {
        /// <summary>Constructs <see cref="FilterValue" /> from the value to copy.</summary>
        public FilterValue(IFilterValue filterValue)
        {
            Name = filterValue.Name;
        }

        public string Name { get; private set; }

        public override bool Equals(object obj) => Equals(obj as IFilterValue);

        public bool Equals(IFilterValue other) => other != null && string.Equals(Name, other.Name, StringComparison.OrdinalIgnoreCase);

        public override int GetHashCode() => Name?.ToUpperInvariant().GetHashCode() ?? 0;
    }
}
