/*
 * A filter reference pairing a template name with the fixed filter name InUseTemplates. It equals
 * another reference only when both the name and the value match, ignoring case.
 */
using System;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.Templates
{
    sealed class TemplateFilterValueReference : IFilterValueReference, IEquatable<IFilterValueReference>
    {
        const string InUseTemplates = "InUseTemplates";

        readonly string templateName;

        public string Name { get { return InUseTemplates; } }

        public string Value { get { return templateName; } }

        public TemplateFilterValueReference(string templateName)
        {
            this.templateName = templateName;
        }

        public bool Equals(IFilterValueReference other)
        {
            if (other == null)
                return false;

            if (other == this)
                return true;

            // A reference whose Name is not InUseTemplates is never equal, even when it holds the
            // same template name.
            return other.Name.Equals(Name, StringComparison.OrdinalIgnoreCase) &&
                other.Value.Equals(Value, StringComparison.OrdinalIgnoreCase);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as IFilterValueReference);
        }

        public override int GetHashCode()
        {
            // Only the template name is hashed because Name is constant for every instance; the
            // case-insensitive hash matches the case-insensitive equality.
            return (templateName == null) ? 0 : templateName.GetHashCode(StringComparison.OrdinalIgnoreCase);
        }
    }
}
