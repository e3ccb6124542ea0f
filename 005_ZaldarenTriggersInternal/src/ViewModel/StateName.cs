/*
 * Immutable state name paired with its category and compared by value. The hash combines both
 * parts, with null counted as zero.
 */
using System;
using System.ComponentModel;
using Zaldaren.Design;
using Zaldaren.Design.Triggers.UI;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal sealed class StateName : IStateName
    {
        public string Name { get; }

        public string Category { get; }

        public StateName(string name, string category)
        {
            this.Name = name;
            this.Category = category;
        }

        private bool Equals(IStateName other)
        {
            // string.Equals compares ordinally, so names that differ only in case are not equal.
            return string.Equals(Name, other.Name) && string.Equals(Category, other.Category);
        }
        
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Any IStateName implementation with matching values counts as equal, not only
            // StateName.
            return obj is IStateName && Equals((IStateName) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                return ((Name?.GetHashCode() ?? 0) * 397) ^ (Category?.GetHashCode() ?? 0);
            }
        }
    }
}
