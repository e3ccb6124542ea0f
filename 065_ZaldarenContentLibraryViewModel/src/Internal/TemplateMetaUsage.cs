/*
 * Records the use of a template, keyed by its id, along with its product for analytics. It is
 * equal, ignoring case, to template metadata with the same id and to any slide metadata from that
 * template.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal
{
    using System;
    using System.Collections.Generic;
    using ThreeSixty.Model;

    public sealed class TemplateMetaUsage : Usage, ITemplateUsage, IEquatable<ISlideMeta>, IEquatable<ITemplateMeta>
    {
        private TemplateMetaUsage()
        {
        }

        public TemplateMetaUsage(ITemplateMeta templateMeta)
        {
            Initialize(templateMeta);
        }

        public override string AnalyticsEvent => "template-usage";

        /// <summary>
        /// Builds a new dictionary on each read, holding only the id and the product.
        /// </summary>
        public override IDictionary<string, object> AnalyticsProperties =>
            new Dictionary<string, object>
            {
                { nameof(TemplateId), TemplateId },
                { nameof(Product), Product }
            };

        public string TemplateId { get; set; }

        public string Product { get; set; }

        /// <summary>
        /// Overwrites the id and product, leaving Count and LastUsedTicks unchanged.
        /// </summary>
        public void Update(ITemplateMeta templateMeta)
        {
            Initialize(templateMeta);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Only slide and template metadata are compared by id; another usage object is equal
            // only if it is this same instance.
            return obj is ISlideMeta slideMeta
                ? Equals(slideMeta)
                : obj is ITemplateMeta templateMeta && Equals(templateMeta);
        }

        public bool Equals(ISlideMeta other)
        {
            // Any slide whose package id matches counts, whatever its own slide id.
            return TemplateId.Equals(other.PackageReference.Id, StringComparison.OrdinalIgnoreCase);
        }

        public bool Equals(ITemplateMeta other)
        {
            return TemplateId.Equals(other.Id, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Case-insensitive hash, matching Equals, so ids that differ only in case hash
        /// the same.
        /// </summary>
        public override int GetHashCode()
        {
            // A null id hashes to 0.
            return TemplateId?.GetHashCode(StringComparison.OrdinalIgnoreCase) ?? 0;
        }

        private void Initialize(ITemplateMeta templateMeta)
        {
            TemplateId = templateMeta.Id;
            // Product is stored as its ToString text.
            Product = templateMeta.Product.ToString();
        }
    }
}
