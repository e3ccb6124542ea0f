namespace Zaldaren.ThreeSixty.Core.Internal
{
    using Zaldaren.ThreeSixty.Model;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Each property marked Required.Always must be present in the JSON, or deserialization throws.
    /// Url may be null but must still be present.
    /// </summary>
    internal abstract class ContentLibraryPackageMeta : PackageMeta, IContentLibraryPackageMeta
    {
        [JsonProperty(Required = Required.Always)]
        public List<FilterValueReference> Filters { get; set; }

        /// <summary>
        /// Indicates that the content should be automatically downloaded to the local file system and available for use
        /// </summary>
        [JsonProperty(Required = Required.Always)]
        public bool AutoInstall { get; set; }

        /// <summary>
        /// Indicates that the content should be automatically available for use if the app is in trial
        /// </summary>
        [JsonProperty("available_for_trial", Required = Required.Always)]
        public bool IsAvailableInTrial { get; set; }

        [JsonProperty(Required = Required.AllowNull)]
        public Uri Url { get; set; }
        
        IContentLibraryPackageMeta IContentLibraryPackageMetaReference.PackageReference => this;
        
        /// <summary>
        /// Builds a new list on every access. Throws if Filters is null, which can happen on an
        /// instance that did not come from deserialization.
        /// </summary>
        public IEnumerable<IFilterValueReference> FilterValues => Filters.Cast<IFilterValueReference>().ToList();

        /// <summary>
        /// Equality is whatever the PackageMeta base decides. No content-library field is compared
        /// here.
        /// </summary>
        public bool Equals(IContentLibraryPackageMeta other)
        {
            return base.Equals(other);
        }
    }
}
