using System;
using System.Runtime.Serialization;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Remoting.Model
{
    /// <summary>
    /// Provides models for Content Library packages.
    /// </summary>
    [Serializable]
    public abstract class PackageMeta : SerializableBase, IPackageMeta
    {
        /// <inheritdoc/>
        public string Id { get; private set; }

        /// <inheritdoc/>
        public string Name { get; private set; }

        /// <inheritdoc/>
        [Obsolete("This property was moved to ContentLibraryPackageMeta")]
        public Uri Url { get; protected set; }

        /// <inheritdoc cref="IPackageMeta.Package" />
        public Package Package { get; private set; }

        /// <inheritdoc/>
        IPackage IPackageMeta.Package => Package;
        
        /// <inheritdoc/>
        public DateTimeOffset PublishedAt { get; private set; }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="PackageMeta"/> class.
        /// </summary>
        /// <param name="packageMeta">Content Library package meta.</param>
        protected PackageMeta(IPackageMeta packageMeta)
        {
            // Only UTC offsets are accepted, so every PublishedAt that crosses the process
            // boundary compares and sorts the same way; any other offset throws before any field
            // is set.
            if (packageMeta.PublishedAt.Offset != TimeSpan.Zero)
            {
                throw new InvalidOperationException();
            }

            Id = packageMeta.Id;
            Name = packageMeta.Name;
            // The nested package is rewrapped in the serializable Package type so the whole graph
            // can be marshalled, not just the top-level object.
            Package = new Package(packageMeta.Package);
            PublishedAt = packageMeta.PublishedAt;
        }
        
        /// <summary>
        /// Constructor used for serialization.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected PackageMeta(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // no-op
        }
        
        /// <inheritdoc/>
        public bool Equals(IPackageMeta other)
        {
            if (other == null)
            {
                return false;
            }

            if(ReferenceEquals(this, other))
            {
                return true;
            }

            // Identity is the Id alone, compared ordinally and ignoring case, so two metas with
            // different names but ids differing only in case are equal.
            return string.Equals(Id, other.Id, StringComparison.OrdinalIgnoreCase);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // This hash ignores case, matching Equals, so ids differing only in case hash the
            // same in dictionaries.
            return Id == null ? 0 : StringComparer.OrdinalIgnoreCase.GetHashCode(Id);
        }
    }
}
