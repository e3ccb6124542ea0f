/*
 * Filter named "slide_type" whose values are the slide types' filter value names followed by the
 * distinct category filter value names. Equality and hashing use only the name, ignoring case, so
 * any two filters with this name are equal whatever their values.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal.Templates
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Zaldaren.ThreeSixty.Model;

    internal sealed class SlideTypeOrCategoryFilter : IFilter, IEquatable<IFilter>
    {
        public const string FilterName = "slide_type";

        private readonly IEnumerable<IFilterValue> values;

        public string Name
        {
            get { return FilterName; }
        }

        public IEnumerable<IFilterValue> Values
        {
            get { return this.values; }
        }        

        public SlideTypeOrCategoryFilter(IEnumerable<SlideType> slideTypes, IEnumerable<SlideCategory> slideCategories)
        {
            // The query is deferred, so every enumeration of Values creates new value objects,
            // which still compare equal by name. Distinct applies only to category names: two
            // categories with the same filter value name yield one value, but repeated slide types
            // are kept.
            this.values = slideTypes.Select(slideType => new SlideTypeOrCategoryFilterValue(slideType.FilterValueReference.Value)).Concat(slideCategories.Select(slideCategory => slideCategory.GetFilterValueName()).Distinct().Select(slideCategoryFilterValue => new SlideTypeOrCategoryFilterValue(slideCategoryFilterValue)));
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as IFilter);
        }

        public bool Equals(IFilter other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Values are not compared, so two filters with this name but different values are
            // equal, and a filter with any other name is not.
            return string.Equals(this.Name, other.Name, StringComparison.OrdinalIgnoreCase);
        }

        public override int GetHashCode()
        {
            // The hash ignores case, as Equals does.
            return this.Name == null ? 0 : this.Name.GetHashCode(StringComparison.OrdinalIgnoreCase);
        }
    }
}
