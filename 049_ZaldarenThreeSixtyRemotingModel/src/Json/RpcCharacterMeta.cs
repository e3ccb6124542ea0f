/*
 * Holds a serializable copy of a character's package metadata, built either from any
 * ICharacterMeta or from each value one by one. The copy constructor turns thumbnails, filter
 * values, package and poses into their Rpc forms. Explicit interface members then expose these
 * concrete types as the model's interface types. PackageReference can be set after construction,
 * is left out of MessagePack and JSON output, and takes no part in equality or hashing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.ThreeSixty.Model;
using MessagePack;
using Newtonsoft.Json;

namespace Zaldaren.ThreeSixty.Remoting.Model.Json;

[MessagePackObject(true)]
public record RpcCharacterMeta : ICharacterMeta, IPhotographicCharacterMeta
{
    /// <summary>
    /// Leaves every property at its default value (null, false or zero), to be filled through init
    /// setters.
    /// </summary>
    public RpcCharacterMeta()
    {
    }

    /// <summary>
    /// Converts each part to its Rpc counterpart; the poses are those of a photographic meta, none
    /// for another.
    /// </summary>
    public RpcCharacterMeta(ICharacterMeta meta) : this(meta.CharacterType,
        meta.Thumbnails.ToDictionary(thumbnail => thumbnail.Key, thumbnail => new RpcApiAsset(thumbnail.Value)),
        meta.FilterValues.Select(fv => new RpcFilterValueReference(fv)).ToArray(), meta.AutoInstall, meta.IsAvailableInTrial, meta.Url,
        meta.Id, meta.Name, new RpcPackage(meta.Package), meta.PublishedAt,
        (meta as IPhotographicCharacterMeta)?.Poses.Select(pose => new RpcPoseMeta(pose)).ToArray())
    {
    }

    /// <summary>
    /// Assigns each argument unchanged; rpcPoseMetas may be null, as the copy constructor passes
    /// for a meta that is not photographic.
    /// </summary>
    public RpcCharacterMeta(CharacterType CharacterType, Dictionary<CropType, RpcApiAsset> Thumbnails, RpcFilterValueReference[] FilterValues, bool AutoInstall, bool IsAvailableInTrial, Uri Url, 
        string Id, string Name, 
        RpcPackage Package, DateTimeOffset PublishedAt, RpcCharacterMeta.RpcPoseMeta[] rpcPoseMetas)
    {
        this.CharacterType = CharacterType;
        this.Thumbnails = Thumbnails;
        this.FilterValues = FilterValues;
        this.AutoInstall = AutoInstall;
        this.IsAvailableInTrial = IsAvailableInTrial;
        this.Url = Url;
        this.Id = Id;
        this.Name = Name;
        this.Package = Package;
        this.PublishedAt = PublishedAt;
        Poses = rpcPoseMetas;
    }
 
    public RpcPoseMeta[] Poses { get; init; }

    public CharacterType CharacterType { get; init; }

    public Dictionary<CropType, RpcApiAsset> Thumbnails { get; init; }

    public RpcFilterValueReference[] FilterValues { get; init; }

    public bool AutoInstall { get; init; }

    public bool IsAvailableInTrial { get; init; }

    public Uri Url { get; init; }

    /// <summary>
    /// Excluded from both serializers, so after a round trip it is null until set again.
    /// </summary>
    [IgnoreMember]
    [JsonIgnore]
    public IContentLibraryPackageMeta? PackageReference { get; set; }

    public string Id { get; init; }

    public string Name { get; init; }

    public RpcPackage Package { get; init; }

    public DateTimeOffset PublishedAt { get; init; }
    
    /// <summary>
    /// Another package meta can only be equal if it is also an ICharacterMeta; otherwise the result
    /// is false.
    /// </summary>
    public bool Equals(IPackageMeta? other) => other is ICharacterMeta thing && Equals(thing);
    public bool Equals(IContentLibraryPackageMeta? other) => other is ICharacterMeta thing && Equals(thing);
    
    public bool Equals(ICharacterMeta? other)
    {
        if (other is null)
        {
            return false;
        }
        if (ReferenceEquals(this, other))
        {
            return true;
        }
        // Poses is not compared, so two metas that differ only in poses count as equal.
        return CharacterType == other.CharacterType && Equals(Thumbnails, other.Thumbnails) && Equals(FilterValues, other.FilterValues) && AutoInstall == other.AutoInstall && IsAvailableInTrial == other.IsAvailableInTrial && Equals(Url, other.Url) && Id == other.Id && Name == other.Name && Equals(Package, other.Package) && PublishedAt.Equals(other.PublishedAt);
            
    }

    public override int GetHashCode()
    {
        unchecked
        {
            // Starts from the enum's integer value and folds in each field compared by Equals,
            // multiplying by 397 before each XOR. Overflow wraps because of unchecked.
            var hashCode = (int) CharacterType;
            hashCode = (hashCode * 397) ^ (Thumbnails != null ? Thumbnails.GetHashCode() : 0);
            hashCode = (hashCode * 397) ^ (FilterValues != null ? FilterValues.GetHashCode() : 0);
            hashCode = (hashCode * 397) ^ AutoInstall.GetHashCode();
            hashCode = (hashCode * 397) ^ IsAvailableInTrial.GetHashCode();
            hashCode = (hashCode * 397) ^ (Url != null ? Url.GetHashCode() : 0);
            hashCode = (hashCode * 397) ^ (Id != null ? Id.GetHashCode() : 0);
            hashCode = (hashCode * 397) ^ (Name != null ? Name.GetHashCode() : 0);
            hashCode = (hashCode * 397) ^ (Package != null ? Package.GetHashCode() : 0);
            hashCode = (hashCode * 397) ^ PublishedAt.GetHashCode();
            return hashCode;
        }
    }

    /// <summary>
    /// Builds a new dictionary on every read, so changes to the returned one do not reach
    /// Thumbnails; ToDictionary throws if Thumbnails is null.
    /// </summary>
    IDictionary<CropType, IApiAsset> ICharacterMeta.      Thumbnails { get => Thumbnails.ToDictionary(kvp => kvp.Key, kvp => kvp.Value as IApiAsset); }
    IEnumerable<IFilterValueReference> IContentLibraryPackageMeta.FilterValues => FilterValues;
    IPackage IPackageMeta.             Package                     => Package;
   /// <summary>
   /// The null-forgiving operator only silences the compiler, so callers through this interface can
   /// still get null.
   /// </summary>
   IEnumerable<IPhotographicCharacterPoseMeta> IPhotographicCharacterMeta.Poses => Poses!;

    /// <summary>
    /// One pose of a photographic character: an id and the filter value references that apply to
    /// it.
    /// </summary>
    [MessagePackObject(true)]
    public record RpcPoseMeta : IPhotographicCharacterPoseMeta
    {
        /// <summary>
        /// Copies the id and converts each filter into an RpcFilterValueReference, keeping the
        /// order.
        /// </summary>
        public RpcPoseMeta(IPhotographicCharacterPoseMeta meta) : this(meta.Id, meta.Filters.Select(fv => new RpcFilterValueReference(fv)).ToArray()) {}

        public RpcPoseMeta()
        {
        }

        public RpcPoseMeta(string id, RpcFilterValueReference[] filters)
        {
            Id = id;
            Filters = filters;
        }

        public string Id { get; init; }

        public RpcFilterValueReference[] Filters { get; init; }

        /// <summary>
        /// Exposes the array as the interface sequence without copying it.
        /// </summary>
        IEnumerable<IFilterValueReference> IPhotographicCharacterPoseMeta.Filters => Filters;
    }
}
