/*
 * JSON-bound base for package metadata whose identity is the Id alone, compared without regard to
 * case.
 */
using System;
using Zaldaren.ThreeSixty.Model;
using Newtonsoft.Json;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    public abstract class PackageMeta: IPackageMeta, IEquatable<IPackageMeta>
    {
        /// <summary>
        /// Required.Always makes deserialization fail when this key is missing or null.
        /// </summary>
        [JsonProperty(Required = Required.Always)]
        public string Id { get; set; } = null!;
        
        [JsonProperty(Required = Required.Always)]
        public string Name { get; set; } = null!;

        [JsonProperty(Required = Required.Always)]
        public Package Package { get; set; } = null!;
        IPackage IPackageMeta.Package => Package;

        [JsonProperty(Required = Required.Always)]
        public DateTimeOffset PublishedAt { get; set; }

        /// <summary>
        /// Any object that is not an IPackageMeta becomes null here and so compares unequal.
        /// </summary>
        public override bool Equals(object? obj) => Equals(obj as IPackageMeta);
        
        public bool Equals(IPackageMeta? other)
        {
            if (other is null) return false;
            if (ReferenceEquals(this, other)) return true;
            // Name, Package and PublishedAt play no part, so "Pose-01" and "pose-01" are equal
            // metas even if their other fields differ.
            return string.Equals(Id, other.Id, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The hash ignores case, matching Equals, so two metas whose ids differ only in case hash
        /// the same in hashed collections.
        /// </summary>
        public override int GetHashCode() => StringComparer.OrdinalIgnoreCase.GetHashCode(Id);
    }
}
