/*
 * A filter value identified by a name. It equals any IFilterValue whose name matches ignoring case
 * (ordinal). Equals(object) turns a non-IFilterValue argument into null, which yields false.
 */
using System;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.Templates
{
    sealed class TemplateFilterValue : IFilterValue, IEquatable<IFilterValue>
    {
        readonly string name;

        public string Name { get { return name; } }

        public TemplateFilterValue(string name)
        {
            this.name = name;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as IFilterValue);
        }

        public bool Equals(IFilterValue other)
        {
            if (other == null)
                return false;

            if (other == this)
                return true;

            // "Blue" equals "BLUE"; two null names are also equal, because string.Equals(null,
            // null) is true.
            return string.Equals(Name, other.Name, StringComparison.OrdinalIgnoreCase);
        }

        public override int GetHashCode()
        {
            // The hash ignores case, as Equals does.
            return (Name == null) ? 0 : Name.GetHashCode(StringComparison.OrdinalIgnoreCase);
        }
    }
}
