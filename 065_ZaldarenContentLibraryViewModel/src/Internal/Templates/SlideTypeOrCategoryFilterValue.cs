/*
 * Filter value identified only by its name; equality and hashing ignore case, so "Slide" and
 * "slide" count as the same value in comparisons and hash-based collections.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal.Templates
{
    using System;

    using Zaldaren.ThreeSixty.Model;

    internal sealed class SlideTypeOrCategoryFilterValue : IFilterValue, IEquatable<IFilterValue>
    {
        private readonly string name;

        public string Name
        {
            get { return this.name; }
        }

        public SlideTypeOrCategoryFilterValue(string name)
        {
            // The name is stored as given and may be null.
            this.name = name;
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as IFilterValue);
        }

        public bool Equals(IFilterValue other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Two values with null names compare equal, and both hash to 0 below.
            return string.Equals(this.Name, other.Name, StringComparison.OrdinalIgnoreCase);
        }

        public override int GetHashCode()
        {
            // The hash ignores case, as Equals does.
            return this.Name == null ? 0 : this.Name.GetHashCode(StringComparison.OrdinalIgnoreCase);
        }
    }
}
