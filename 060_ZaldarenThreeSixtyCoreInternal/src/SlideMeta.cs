/*
 * Describes one slide of a content library template as deserialized from JSON, and exposes it
 * through ISlideMeta. Type is derived on each read from the single 'slide_type' filter, matched
 * against SlideType.Valid. Unrecognised values are logged and reported as SlideType.Unknown.
 * Equality and hashing use the Id, compared without regard to case, together with the owning
 * template.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.ThreeSixty.Model;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    internal sealed class SlideMeta : ISlideMeta
    {
        #region ISlideMeta Implementation

        public SlideType Type
        {
            get
            {
                // There should only be one 'slide_type' filter name/value pair
                FilterValueReference slideTypeFilterValueReference = Filters.Single(filterValueReference => filterValueReference.Name.Equals(SlideTypeFilterName, StringComparison.OrdinalIgnoreCase));
                // Values that differ only in case still match. If more than one valid slide type
                // carried the same value, SingleOrDefault would throw.
                SlideType matchingSlideType = SlideType.Valid.SingleOrDefault(slideType => slideType.FilterValueReference.Value.Equals(slideTypeFilterValueReference.Value, StringComparison.OrdinalIgnoreCase));
                if (matchingSlideType is null)
                    Zaldaren.Diagnostics.Loggers.ContentLibrary.LogWarning("Invalid slide type encountered: Template: {0} Slide: {1} Type: {2}", PackageReference?.Id ?? "null", Id, slideTypeFilterValueReference.Value);
                return matchingSlideType ?? SlideType.Unknown;
            }
        }

        /// <summary>
        /// PackageReference is not marked Required, so it is null until it is assigned after
        /// deserialization.
        /// </summary>
        IContentLibraryPackageMeta IContentLibraryPackageMetaReference.PackageReference => PackageReference;

        #endregion

        /// <summary>
        /// With Required.Always, Json.NET fails deserialization when this property is missing or
        /// null; the same applies to each attribute below.
        /// </summary>
        [JsonProperty(Required = Required.Always)]
        public string Id { get; set; }

        [JsonProperty(Required = Required.Always)]
        public string Name { get; set; }

        [JsonProperty(Required = Required.Always)]
        public ApiAsset Thumbnail { get; set; }

        [JsonProperty(Required = Required.Always)]
        public IEnumerable<FilterValueReference> Filters { get; set; }

        [JsonProperty(Required = Required.Always)]
        public string FourThreeId { get; set; }

        [JsonProperty(Required = Required.Always)]
        public string SixteenNineId { get; set; }

        public ITemplateMeta PackageReference { get; set; }

        IApiAsset ISlideMeta.Thumbnail => Thumbnail;

        public IEnumerable<IFilterValueReference> FilterValues => Filters;
        
        public override bool Equals(object obj)
        {
            return Equals(obj as ISlideMeta);
        }

        public bool Equals(ISlideMeta other)
        {
            if (other is null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            // Ids are compared ignoring case, and the templates are compared through their
            // IEquatable<ITemplateMeta> implementation.
            return Id.Equals(other.Id, StringComparison.OrdinalIgnoreCase) && ((IEquatable<ITemplateMeta>)PackageReference).Equals(other.PackageReference);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = (PackageReference != null ? PackageReference.GetHashCode() : 0);
                // Hashing Id with OrdinalIgnoreCase keeps the hash consistent with Equals, so Ids
                // such as "ab" and "AB" hash alike. With a null PackageReference the first term is
                // 0, so the result is just the Id hash.
                hashCode = (hashCode * 397) ^ (Id != null ? StringComparer.OrdinalIgnoreCase.GetHashCode(Id) : 0);
                return hashCode;
            }
        }
        
        private const string SlideTypeFilterName = "slide_type";
    }
}
