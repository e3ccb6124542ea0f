/*
 * Presents an IBuiltInSlide as a slide meta. Identity, name, type and description are forwarded to
 * the slide, the slide is linked to its owning template meta, and its thumbnail asset is built
 * from the slide's image id.
 */
using System;
using System.Collections.Generic;
using Zaldaren.ContentLibrary.ViewModel.Templates;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.Templates
{
    internal sealed class BuiltInSlideMeta : IBuiltInSlideMeta
    {
        private readonly IBuiltInSlide builtInSlide;
        private readonly ITemplateMeta templateMeta;

        public IBuiltInSlide Slide => this.builtInSlide;
        public SlideType Type => this.builtInSlide.Type;
        public string Id => this.builtInSlide.Id;
        public string FourThreeId => null;
        public string SixteenNineId => null;
        public string Name => this.builtInSlide.Name;
        /// <summary>
        /// Casts the template meta to IBuiltInTemplate. A template meta that does not implement it
        /// throws InvalidCastException here. BuiltInSlides always passes a
        /// BuiltInSlideContentLibraryPackageMeta, which does implement it.
        /// </summary>
        public string SlideDescription => ((IBuiltInTemplate)this.PackageReference).Description;
        public string SlideTypeDescription => this.builtInSlide.Description;
        /// <summary>
        /// Explicit implementation that returns the same template meta through the weaker
        /// IContentLibraryPackageMeta type.
        /// </summary>
        IContentLibraryPackageMeta IContentLibraryPackageMetaReference.PackageReference => this.PackageReference;
        public ITemplateMeta PackageReference => this.templateMeta;
        public IApiAsset Thumbnail { get; }
        /// <summary>
        /// Builds a new one-element array on each read, holding the filter value of the slide's
        /// type.
        /// </summary>
        public IEnumerable<IFilterValueReference> FilterValues => new IFilterValueReference[] { this.Type.FilterValueReference };

        public BuiltInSlideMeta(IBuiltInSlide builtInSlide, ITemplateMeta templateMeta)
        {
            this.builtInSlide = builtInSlide;
            this.templateMeta = templateMeta;
            // The thumbnail is created once here, so later reads return the same asset.
            this.Thumbnail = new BuiltInSlideApiAsset(builtInSlide.ImageId);
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as ISlideMeta);
        }

        public bool Equals(ISlideMeta other)
        {
            if (other is null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }
            // Equality is by slide Id without case, and the hash comes from the same Id.
            return other.Id.Equals(this.Id, StringComparison.OrdinalIgnoreCase);
        }

        public override int GetHashCode()
        {
            // A null slide or a null slide Id hashes to 0. Otherwise the hash ignores case,
            // matching Equals.
            return this.builtInSlide?.Id == null ? 0 : StringComparer.OrdinalIgnoreCase.GetHashCode(this.builtInSlide.Id);
        }
    }
}
