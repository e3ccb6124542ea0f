/*
 * Serialisable product description that implements the product, package and architecture-aware
 * interfaces, holding Rpc-typed package and platform parts. The interface constructor copies any
 * IProductMeta and wraps its package and platform, while the field constructor stores values as
 * given. Equality works against any IProductMeta and compares every field, architecture included.
 * An other that does not tell its architecture counts as X86, matching the constructor's fallback.
 * The hash mixes every field but architecture.
 */
using System;
namespace Zaldaren.ThreeSixty.Remoting.Model.Json
{
    [global::MessagePack.MessagePackObject(true)]
    public record RpcProductMeta : global::Zaldaren.ThreeSixty.Model.IProductMeta, global::Zaldaren.ThreeSixty.Model.IPackageMeta, global::Zaldaren.ThreeSixty.Model.IArchitectureAwareProduct
    {
        /// <summary>
        /// Converts each part to its Rpc counterpart; a meta that does not tell its architecture
        /// counts as X86, as the service's product factory takes it.
        /// </summary>
        public RpcProductMeta(global::Zaldaren.ThreeSixty.Model.IProductMeta meta) : this(meta.Id, meta.Name, new RpcPackage(meta.Package), meta.PublishedAt,
            meta.ProductChannel, meta.ProductFamily, meta.Version, meta.UpgradeCode, new RpcPlatform(meta.Platform), meta.ReleaseNotesUri,
            meta is global::Zaldaren.ThreeSixty.Model.IArchitectureAwareProduct architectureAwareProduct ? architectureAwareProduct.PlatformArchitecture : System.Runtime.InteropServices.Architecture.X86)
        {
        }

        /// <summary>
        /// Stores each argument as given, with no null or range checks, so a null Id or Package is
        /// kept and later hashes as 0.
        /// </summary>
        public RpcProductMeta(string Id, string Name, RpcPackage Package, DateTimeOffset PublishedAt, global::Zaldaren.ThreeSixty.Model.ProductChannel ProductChannel, global::Zaldaren.Model.ProductFamily ProductFamily, Version Version, Guid UpgradeCode, RpcPlatform Platform, string ReleaseNotesUri, System.Runtime.InteropServices.Architecture PlatformArchitecture)
        {
            this.Id = Id;
            this.Name = Name;
            this.Package = Package;
            this.PublishedAt = PublishedAt;
            this.ProductChannel = ProductChannel;
            this.ProductFamily = ProductFamily;
            this.Version = Version;
            this.UpgradeCode = UpgradeCode;
            this.Platform = Platform;
            this.ReleaseNotesUri = ReleaseNotesUri;
            this.PlatformArchitecture = PlatformArchitecture;
        }

        public string Id { get; init; }

        public string Name { get; init; }

        public RpcPackage Package { get; init; }

        /// <summary>
        /// Explicit interface members hand out the same Rpc-typed object, so callers going through
        /// IPackageMeta or IProductMeta see the wrapped package and platform.
        /// </summary>
        global::Zaldaren.ThreeSixty.Model.IPackage global::Zaldaren.ThreeSixty.Model.IPackageMeta.Package => Package;

        public DateTimeOffset PublishedAt { get; init; }

        public global::Zaldaren.ThreeSixty.Model.ProductChannel ProductChannel { get; init; }

        public global::Zaldaren.Model.ProductFamily ProductFamily { get; init; }

        public Version Version { get; init; }

        public Guid UpgradeCode { get; init; }

        public RpcPlatform Platform { get; init; }

        global::Zaldaren.ThreeSixty.Model.IPlatform global::Zaldaren.ThreeSixty.Model.IProductMeta.Platform => Platform;

        public string ReleaseNotesUri { get; init; }

        public System.Runtime.InteropServices.Architecture PlatformArchitecture { get; init; }

        /// <summary>
        /// An IPackageMeta that is not also an IProductMeta is never equal; otherwise the
        /// comparison goes to the IProductMeta overload below.
        /// </summary>
        public virtual bool Equals(global::Zaldaren.ThreeSixty.Model.IPackageMeta other)
        {
            return other is global::Zaldaren.ThreeSixty.Model.IProductMeta product && Equals(product);
        }

        public virtual bool Equals(global::Zaldaren.ThreeSixty.Model.IProductMeta other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // A meta that does not tell its architecture gets default(Architecture), which is X86,
            // so a plain IProductMeta can equal this record only when PlatformArchitecture is X86.
            var otherArchitecture = other is global::Zaldaren.ThreeSixty.Model.IArchitectureAwareProduct aware
                ? aware.PlatformArchitecture
                : default;

            // Strings compare ordinally with ==, and object.Equals treats two nulls as equal and
            // one null as unequal, so a Package, Version or Platform missing on both sides still
            // matches.
            return Id == other.Id
                   && Name == other.Name
                   && object.Equals(Package, other.Package)
                   && PublishedAt.Equals(other.PublishedAt)
                   && ProductChannel == other.ProductChannel
                   && ProductFamily == other.ProductFamily
                   && object.Equals(Version, other.Version)
                   && UpgradeCode.Equals(other.UpgradeCode)
                   && object.Equals(Platform, other.Platform)
                   && ReleaseNotesUri == other.ReleaseNotesUri
                   && otherArchitecture == PlatformArchitecture;
        }

        /// <summary>
        /// Combines the same fields as Equals except architecture, so records that differ only in
        /// architecture share a hash but still compare unequal.
        /// </summary>
        public override int GetHashCode()
        {
            // Multiplying by 397 soon passes int.MaxValue; unchecked lets the value wrap instead
            // of throwing when the build checks arithmetic.
            unchecked
            {
                var hashCode = Id != null ? Id.GetHashCode() : 0;
                hashCode = (hashCode * 397) ^ (Name != null ? Name.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Package != null ? Package.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ PublishedAt.GetHashCode();
                hashCode = (hashCode * 397) ^ (int)ProductChannel;
                hashCode = (hashCode * 397) ^ (int)ProductFamily;
                hashCode = (hashCode * 397) ^ (Version != null ? Version.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ UpgradeCode.GetHashCode();
                hashCode = (hashCode * 397) ^ (Platform != null ? Platform.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (ReleaseNotesUri != null ? ReleaseNotesUri.GetHashCode() : 0);
                return hashCode;
            }
        }
    }
}
