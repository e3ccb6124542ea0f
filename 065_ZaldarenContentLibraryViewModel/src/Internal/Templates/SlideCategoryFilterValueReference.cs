/*
 * Filter value reference for a slide category under the filter name "slide_type". Equality goes by
 * that name and value, not by the category.
 */
using System;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.Templates
{
    internal sealed class SlideCategoryFilterValueReference : IFilterValueReference
    {
        private readonly SlideCategory slideCategory;

        public string Name => "slide_type";

        /// <summary>
        /// Computed on each read, so Question and Result references have the same value and compare
        /// equal.
        /// </summary>
        public string Value => this.slideCategory.GetFilterValueName();

        public SlideCategoryFilterValueReference(SlideCategory slideCategory)
        {
            this.slideCategory = slideCategory;
        }

        /// <summary>
        /// An object that is not an IFilterValueReference becomes null and compares unequal.
        /// </summary>
        public override bool Equals(object obj) => Equals(obj as IFilterValueReference);

        public bool Equals(IFilterValueReference other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // Both parts are compared ignoring case, so this equals any reference type that
            // reports the same name and value.
            return other.Name.Equals(this.Name, StringComparison.OrdinalIgnoreCase) && other.Value.Equals(this.Value, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Hashes the name and value as FilterValueReference does, so Training and Quizzing, or a
        /// library reference with the same pair, hash alike.
        /// </summary>
        public override int GetHashCode() => unchecked((this.Name.GetHashCode() * 397) ^ this.Value.GetHashCode());
    }
}
