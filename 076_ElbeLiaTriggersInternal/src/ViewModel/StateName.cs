/*
 * Immutable name and category pair with value equality, so two instances holding equal strings
 * compare and hash alike.
 */
using System;

namespace ElbeLia.Triggers.Internal.ViewModel
{
    internal sealed class StateName : IStateName
    {
        public StateName(string name, string category)
        {
            Name = name;
            Category = category;
        }

        public string Name { get; }

        public string Category { get; }

        /// <summary>
        /// Uses ordinal, case-sensitive comparison; a null Name or Category matches only null.
        /// </summary>
        private bool Equals(IStateName other) => string.Equals(Name, other.Name) && string.Equals(Category, other.Category);

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Accepts any IStateName implementation, not just StateName, and compares its Name and
            // Category.
            return obj is IStateName name && Equals(name);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Null parts hash as 0, and unchecked lets the multiply by 397 wrap instead of
                // throwing.
                return ((Name?.GetHashCode() ?? 0) * 397) ^ (Category?.GetHashCode() ?? 0);
            }
        }
    }
}
