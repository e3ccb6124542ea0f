using System;

namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// A filter value named by its filter and value, such as ("slide_type", "graded_questions");
    /// two references are equal when both parts are. It is serializable so that it can cross the
    /// process boundary inside the remoted metas.
    /// </summary>
    [Serializable]
    public sealed class FilterValueReference : IFilterValueReference
    {
        public FilterValueReference(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public FilterValueReference(IFilterValueReference filterValueReference)
            : this(filterValueReference.Name, filterValueReference.Value)
        {
        }

        public string Name { get; }

        public string Value { get; }

        public bool Equals(IFilterValueReference other)
        {
            return other != null && string.Equals(Name, other.Name) && string.Equals(Value, other.Value);
        }

        public override bool Equals(object obj)
        {
            return obj is IFilterValueReference other && Equals(other);
        }

        public override int GetHashCode()
        {
            return ((Name?.GetHashCode() ?? 0) * 397) ^ (Value?.GetHashCode() ?? 0);
        }
    }
}
