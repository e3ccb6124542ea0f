/*
 * MessagePack-serializable record that carries a content library template's metadata, including
 * its slides, across the remoting boundary as ITemplateMeta. The copy constructor converts every
 * nested part of a source template into Rpc wrappers and passes them to the full constructor,
 * whose parameters mirror the properties. PackageReference is settable, is not serialized, and is
 * left out of the hand-written equality and hash. The IPackageMeta and IContentLibraryPackageMeta
 * equality overloads narrow to ITemplateMeta and share one comparison.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using MessagePack;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;


namespace Zaldaren.ThreeSixty.Remoting.Model.Json
{
    #region IPackageMeta
    [MessagePackObject(true)]
    public record RpcTemplateMeta : ITemplateMeta
    {
        /// <summary>
        /// meta must be non-null because its members are read directly. Each slide is wrapped in an
        /// RpcSlideMeta, whose PackageReference stays null rather than pointing back to this
        /// template.
        /// </summary>
        public RpcTemplateMeta(ITemplateMeta meta) : this(meta.FilterValues.Select(fv => new RpcFilterValueReference(fv)).ToArray(),
            meta.AutoInstall, meta.IsAvailableInTrial, meta.Url, meta.Id, meta.Name, new RpcPackage(meta.Package), meta.PublishedAt,
            meta.Product, new RpcApiAsset(meta.Thumbnail), meta.Slides.Select(slide => new RpcSlideMeta(slide)).ToArray())
        { }

        public RpcTemplateMeta() { }

        /// <summary>
        /// Parameter names match the property names one to one, and UsedImplicitly keeps code
        /// analysis from reporting this constructor as unused.
        /// </summary>
        [UsedImplicitly]
        public RpcTemplateMeta(RpcFilterValueReference[] FilterValues, bool AutoInstall, bool IsAvailableInTrial, Uri Url, 
            string Id, string Name, RpcPackage Package, DateTimeOffset PublishedAt, Product Product, 
            RpcApiAsset Thumbnail, RpcSlideMeta[] Slides)
        {
            this.FilterValues = FilterValues;
            this.AutoInstall = AutoInstall;
            this.IsAvailableInTrial = IsAvailableInTrial;
            this.Url = Url;
            this.Id = Id;
            this.Name = Name;
            this.Package = Package;
            this.PublishedAt = PublishedAt;
            this.Product = Product;
            this.Thumbnail = Thumbnail;
            this.Slides = Slides;
        }

        public RpcFilterValueReference[] FilterValues { get; init; }

        public bool AutoInstall { get; init; }

        public bool IsAvailableInTrial { get; init; }

        public Uri Url { get; init; }

        public string Id { get; init; }

        public string Name { get; init; }

        public RpcPackage Package { get; init; }

        public DateTimeOffset PublishedAt { get; init; }

        public Product Product { get; init; }

        public RpcApiAsset Thumbnail { get; init; }

        public RpcSlideMeta[] Slides { get; init; }

        /// <summary>
        /// Also not serialized, so it is null after deserialization until something sets it.
        /// </summary>
        [IgnoreMember]
        public IContentLibraryPackageMeta PackageReference { get; set; } //Not part of record hash

        IEnumerable<IFilterValueReference> IContentLibraryPackageMeta.FilterValues => FilterValues;

        IPackage IPackageMeta.Package => this.Package;

        IApiAsset ITemplateMeta.Thumbnail => Thumbnail;

        IEnumerable<ISlideMeta> ITemplateMeta.Slides => Slides;

        /// <summary>
        /// Both overloads return false for anything that is not an ITemplateMeta, including null.
        /// </summary>
        public virtual bool Equals(IPackageMeta other)
        {
            return other is ITemplateMeta templateMeta && Equals(templateMeta);
        }

        public virtual bool Equals(IContentLibraryPackageMeta other)
        {
            return other is ITemplateMeta templateMeta && Equals(templateMeta);
        }

        /// <summary>
        /// FilterValues and Slides go through object.Equals, which for arrays means the same
        /// instance. The other members are compared by value, and PublishedAt uses
        /// DateTimeOffset.Equals, which compares the instant regardless of offset.
        /// </summary>
        public virtual bool Equals(ITemplateMeta other)
        {
            if (other is null) return false;
            if (ReferenceEquals(this, other)) return true;
            return object.Equals(FilterValues, other.FilterValues) && AutoInstall == other.AutoInstall &&
                   IsAvailableInTrial == other.IsAvailableInTrial && object.Equals(Url, other.Url) &&
                   Id == other.Id && Name == other.Name && object.Equals(this.Package, other.Package) &&
                   PublishedAt.Equals(other.PublishedAt) && Product == other.Product &&
                   object.Equals(Thumbnail, other.Thumbnail) && object.Equals(Slides, other.Slides);
        }

        /// <summary>
        /// Uses the same 397 multiply-XOR fold as RpcSlideMeta. It hashes the FilterValues and
        /// Slides arrays by reference to stay consistent with Equals and mixes Product in as its
        /// integer value.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = FilterValues != null ? FilterValues.GetHashCode() : 0;
                hashCode = (hashCode * 397) ^ AutoInstall.GetHashCode();
                hashCode = (hashCode * 397) ^ IsAvailableInTrial.GetHashCode();
                hashCode = (hashCode * 397) ^ (Url != null ? Url.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Id != null ? Id.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Name != null ? Name.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (this.Package != null ? this.Package.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ PublishedAt.GetHashCode();
                hashCode = (hashCode * 397) ^ (int)Product;
                hashCode = (hashCode * 397) ^ (Thumbnail != null ? Thumbnail.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Slides != null ? Slides.GetHashCode() : 0);
                return hashCode;
            }
        }
    }
    #endregion
}
