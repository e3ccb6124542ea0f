/*
 * MessagePack-serializable record that carries one slide's metadata across the remoting boundary
 * as ISlideMeta. The copy constructor converts an ISlideMeta into Rpc wrapper types and stores the
 * slide type as SerializedType, from which Type is rebuilt. PackageReference, the parent template
 * link, is neither serialized nor copied, so it must be set separately. Equality and hashing are
 * written by hand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MessagePack;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Remoting.Model.Json
{
    /// <summary>
    /// Passing true makes MessagePack key each member by its property name instead of by an integer
    /// index.
    /// </summary>
    [MessagePackObject(true)]
    public record RpcSlideMeta : ISlideMeta
    {
        public RpcSlideMeta() { }

        /// <summary>
        /// Tolerates a null meta: every property then becomes null except SerializedType, built
        /// from a null value and category 0, and FilterValues, which becomes an empty array.
        /// </summary>
        public RpcSlideMeta(ISlideMeta meta)
        {
            SerializedType = new RpcSlideType(meta?.Type.FilterValueReference.Value, meta?.Type.Category ?? 0);
            Id = meta?.Id;
            FourThreeId = meta?.FourThreeId;
            SixteenNineId = meta?.SixteenNineId;
            Name = meta?.Name;
            Thumbnail = meta is null ? null : new RpcApiAsset(meta?.Thumbnail);
            FilterValues = meta is null ? Array.Empty<RpcFilterValueReference>() : meta.FilterValues.Select(filter => new RpcFilterValueReference(filter)).ToArray();
            PackageReference = null;
        }

        /// <summary>
        /// Not serialized; a new SlideType is built from SerializedType's value and category on
        /// every get.
        /// </summary>
        [IgnoreMember]
        public SlideType Type => new SlideType(SerializedType.Value, SerializedType.Category);

        public string Id { get; init; }

        public string FourThreeId { get; init; }

        public string SixteenNineId { get; init; }

        public string Name { get; init; }

        public RpcApiAsset Thumbnail { get; init; }

        public RpcFilterValueReference[] FilterValues { get; init; }

        [IgnoreMember]
        public ITemplateMeta PackageReference { get; set; }

        public RpcSlideType SerializedType { get; init; }

        IEnumerable<IFilterValueReference> ISlideMeta.FilterValues => FilterValues;

        IApiAsset ISlideMeta.Thumbnail => Thumbnail;

        IContentLibraryPackageMeta IContentLibraryPackageMetaReference.PackageReference => PackageReference;

        /// <summary>
        /// Compares FilterValues element by element, so two instances are equal when their arrays
        /// are distinct but hold equal elements, or when both arrays are null.
        /// </summary>
        public virtual bool Equals(RpcSlideMeta other)
        {
            if (other is null) return false;
            if (ReferenceEquals(this, other)) return true;
            return object.Equals(PackageReference, other.PackageReference) && object.Equals(PackageReference, other.PackageReference) &&
                   object.Equals(Type, other.Type) && Id == other.Id && FourThreeId == other.FourThreeId &&
                   SixteenNineId == other.SixteenNineId && Name == other.Name &&
                   object.Equals(Thumbnail, other.Thumbnail) &&
                   (FilterValues == other.FilterValues || (FilterValues != null && other.FilterValues != null && FilterValues.SequenceEqual(other.FilterValues)));
        }

        /// <summary>
        /// This overload compares FilterValues with object.Equals, which for an array matches only
        /// the same instance or two nulls.
        /// </summary>
        public virtual bool Equals(ISlideMeta other)
        {
            if (other is null) return false;
            if (ReferenceEquals(this, other)) return true;
            return object.Equals(PackageReference, other.PackageReference) && object.Equals(PackageReference, other.PackageReference) &&
                   object.Equals(Type, other.Type) && Id == other.Id && FourThreeId == other.FourThreeId &&
                   SixteenNineId == other.SixteenNineId && Name == other.Name &&
                   object.Equals(Thumbnail, other.Thumbnail) && object.Equals(FilterValues, other.FilterValues);
        }

        /// <summary>
        /// Folds each member in as hash*397 XOR memberHash, with nulls counting as 0, and folds
        /// FilterValues element by element so that equal arrays hash alike. If Type hashes to t and
        /// every other member is null, the value is 0 after both PackageReference steps and t after
        /// Type, then is multiplied by 397 at each of the six remaining steps, wrapping on
        /// overflow.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = PackageReference != null ? PackageReference.GetHashCode() : 0;
                hashCode = (hashCode * 397) ^ (PackageReference != null ? PackageReference.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Type != null ? Type.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Id != null ? Id.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (FourThreeId != null ? FourThreeId.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (SixteenNineId != null ? SixteenNineId.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Name != null ? Name.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Thumbnail != null ? Thumbnail.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (FilterValues != null ? FilterValues.Aggregate(0, (h, f) => unchecked((h * 397) ^ (f != null ? f.GetHashCode() : 0))) : 0);
                return hashCode;
            }
        }
    }
}
