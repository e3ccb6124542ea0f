/*
 * Records the use of one slide by copying the ids, names, product and type from its metadata. Two
 * usages are equal when both the template id and the slide id match, ignoring case. Slide metadata
 * is compared on the same two ids, while template metadata is compared on the template id only.
 * AnalyticsProperties turns the copied fields into an event payload.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal
{
    using System;
    using System.Collections.Generic;
    using ThreeSixty.Model;

    public sealed class SlideMetaUsage : Usage, ITemplateUsage, IEquatable<ISlideMeta>, IEquatable<ITemplateMeta>
    {
        private SlideMetaUsage()
        {
        }

        public SlideMetaUsage(ISlideMeta slideMeta)
        {
            Initialize(slideMeta);
        }

        public override string AnalyticsEvent => "slide-usage";

        /// <summary>
        /// Builds a new dictionary on each read. The combined entry joins the slide and template
        /// names with a hyphen, e.g. "Intro-Quarterly".
        /// </summary>
        public override IDictionary<string, object> AnalyticsProperties =>
            new Dictionary<string, object>
            {
                { nameof(TemplateId), TemplateId },
                { nameof(TemplateName), TemplateName },
                { nameof(Product), Product },
                { nameof(SlideId), SlideId },
                { nameof(SlideType), SlideType },
                { nameof(SlideName), SlideName },
                { "SlideNameTemplateName", $"{SlideName}-{TemplateName}" }
            };

        public string TemplateId { get; set; }

        public string TemplateName { get; set; }

        public string Product { get; set; }

        public string SlideId { get; set; }

        public string SlideType { get; set; }

        public string SlideName { get; set; }

        /// <summary>
        /// Overwrites all six copied fields from the new metadata, leaving Count and LastUsedTicks
        /// as they are.
        /// </summary>
        public void Update(ISlideMeta slideMeta)
        {
            Initialize(slideMeta);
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

            // Two usages match when both ids match ignoring case, so "ABC"/"s1" equals "abc"/"S1";
            // names, product and type are not compared.
            if (obj is SlideMetaUsage usage)
            {
                return string.Equals(TemplateId, usage.TemplateId, StringComparison.OrdinalIgnoreCase)
                    && string.Equals(SlideId, usage.SlideId, StringComparison.OrdinalIgnoreCase);
            }

            // Any other object is compared as follows: slide metadata on both ids, template
            // metadata on the template id only, and anything else is unequal.
            return obj is ISlideMeta slideMeta
                ? Equals(slideMeta)
                : obj is ITemplateMeta templateMeta && Equals(templateMeta);
        }

        /// <summary>
        /// Matches when the slide's package id equals TemplateId and its own id equals SlideId,
        /// both ignoring case.
        /// </summary>
        public bool Equals(ISlideMeta other)
        {
            return other
               .PackageReference
               .Id
               .Equals(TemplateId, StringComparison.OrdinalIgnoreCase)
                && other
               .Id
               .Equals(SlideId, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Compares only the template id, so a usage of any slide in that template matches the
        /// template.
        /// </summary>
        public bool Equals(ITemplateMeta other)
        {
            return other
               .Id
               .Equals(TemplateId, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Hashes ignore case, as Equals does, so ids that differ only in case hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            // Multiplies the template hash by 397 and XORs it with the slide hash, counting a null
            // id as 0.
            return (TemplateId?.GetHashCode(StringComparison.OrdinalIgnoreCase) ?? 0)
                * 397
                   ^ (SlideId?.GetHashCode(StringComparison.OrdinalIgnoreCase) ?? 0);
        }

        /// <summary>
        /// Product and Type are stored as their ToString text.
        /// </summary>
        private void Initialize(ISlideMeta slideMeta)
        {
            TemplateId = slideMeta.PackageReference.Id;
            TemplateName = slideMeta.PackageReference.Name;
            Product = slideMeta.PackageReference.Product.ToString();

            SlideId = slideMeta.Id;
            SlideType = slideMeta.Type.ToString();
            SlideName = slideMeta.Name;
        }
    }
}
