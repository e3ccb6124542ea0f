/*
 * Filter named "InUseTemplates" that carries whatever values it is given. Equality and hashing use
 * only the name, ignoring case, so the values never affect whether two such filters are equal.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal.Templates
{
    using System;
    using System.Collections.Generic;

    using Zaldaren.ThreeSixty.Model;

    internal sealed class TemplateFilter : IFilter, IEquatable<IFilter>
    {
        internal const string TemplateFilterName = "InUseTemplates";

        private readonly IEnumerable<IFilterValue> templateFilters;

        public string Name
        {
            get
            {
                return TemplateFilterName;
            }
        }

        public IEnumerable<IFilterValue> Values
        {
            get
            {
                return this.templateFilters;
            }
        }

        public TemplateFilter(IEnumerable<IFilterValue> templateFilters)
        {
            // The sequence is kept as given, and Values returns that same enumerable.
            this.templateFilters = templateFilters;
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

            // Only names are compared, so any two InUseTemplates filters are equal, and a filter
            // with any other name, such as "slide_type", is never equal to this one.
            return string.Equals(this.Name, other.Name, StringComparison.OrdinalIgnoreCase);
        }

        public override int GetHashCode()
        {
            // The hash ignores case, as Equals does.
            return this.Name == null ? 0 : this.Name.GetHashCode(StringComparison.OrdinalIgnoreCase);
        }
    }
}
