/*
 * Abstract base for the template metas that group built-in slides. Subclasses supply only Id, Name
 * and Description. BuiltInSlides adds the slide metas through Add. Built-in templates have nothing
 * to download, so Package, FilterValues, AutoInstall and Thumbnail throw NotSupportedException,
 * Url is null and trial availability is always true. Equality compares Id without regard to case
 * against any IPackageMeta.
 */
using System;
using System.Collections.Generic;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.Templates
{
    internal abstract class BuiltInSlideContentLibraryPackageMeta : IBuiltInTemplate, ITemplateMeta
    {
        private readonly Product product;
        private readonly List<ISlideMeta> slides;

        public abstract string Id { get; }
        public abstract string Name { get; }
        public abstract string Description { get; }
        public Uri Url => null;
        public IPackage Package => throw new NotSupportedException();
        /// <summary>
        /// Reports the latest possible publish time for every built-in template.
        /// </summary>
        public DateTimeOffset PublishedAt => DateTimeOffset.MaxValue;
        public IEnumerable<IFilterValueReference> FilterValues => throw new NotSupportedException();
        public bool AutoInstall => throw new NotSupportedException();
        public bool IsAvailableInTrial => true;
        public IContentLibraryPackageMeta PackageReference => this;
        public Product Product => product;
        public IApiAsset Thumbnail => throw new NotSupportedException();
        public IEnumerable<ISlideMeta> Slides => this.slides;

        protected BuiltInSlideContentLibraryPackageMeta(Product product)
        {
            this.product = product;
            this.slides = new List<ISlideMeta>();
        }

        /// <summary>
        /// Appends in call order without checking for duplicates.
        /// </summary>
        public void Add(ISlideMeta builtInSlideMeta)
        {
            this.slides.Add(builtInSlideMeta);
        }

        public override bool Equals(object obj)
        {
            // Routes through the IPackageMeta overload, so an object of any other type compares
            // unequal.
            return this.Equals(obj as IPackageMeta);
        }

        public override int GetHashCode()
        {
            return this.Id.GetHashCode(StringComparison.Ordinal);
        }

        public bool Equals(IPackageMeta other)
        {
            if (other is null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }
            return string.Equals(this.Id, other.Id, StringComparison.OrdinalIgnoreCase);
        }

        public bool Equals(IContentLibraryPackageMeta other)
        {
            // The typed Equals overloads funnel into the IPackageMeta comparison, so all of them
            // agree on Id-based equality.
            return this.Equals((IPackageMeta)other);
        }

        public bool Equals(ITemplateMeta other)
        {
            return this.Equals((IContentLibraryPackageMeta)other);
        }
    }
}
