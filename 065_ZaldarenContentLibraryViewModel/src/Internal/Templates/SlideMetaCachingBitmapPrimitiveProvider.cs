/*
 * Supplies a slide thumbnail through the caching base class. It gives the cache key, an identifier
 * that tags the cached bitmap, and a source that renders the slide when the base asks for one.
 * Rendering passes the package id and slide id to the slide meta renderer, wrapped in a retrying
 * provider.
 */
using System.Collections.Generic;
using Zaldaren.ContentLibrary.ViewModel.Templates;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.Templates
{
    internal sealed class SlideMetaCachingBitmapPrimitiveProvider : CachingBitmapPrimitiveProvider
    {
        /// <summary>
        /// One cache item type is used for every slide. It goes to the base constructor and into
        /// the key calculation, so both use the same type.
        /// </summary>
        private const CacheItemType CacheItemType = global::Zaldaren.ContentLibrary.ViewModel.CacheItemType.Slide372;
        private readonly ICacheKeyCalculator cacheKeyCalculator;
        private readonly ISlideMetaRenderer slideMetaRenderer;
        private readonly ISlideMeta slideMeta;

        public SlideMetaCachingBitmapPrimitiveProvider(ICacheFactory cacheFactory, ICacheKeyCalculator cacheKeyCalculator, ISlideMetaRenderer slideMetaRenderer, ISlideMeta slideMeta, ICachedBitmapPrimitiveChecksumValidator checksumValidator) : base(cacheFactory, CacheItemType, checksumValidator)
        {
            this.cacheKeyCalculator = cacheKeyCalculator;
            this.slideMetaRenderer = slideMetaRenderer;
            this.slideMeta = slideMeta;
        }

        /// <summary>
        /// Each call creates a new retrying provider. The render delegate is handed over, and that
        /// provider decides when to run it.
        /// </summary>
        protected override IBitmapPrimitiveProvider GetSourceBitmapPrimitiveProvider() => new RetryingBitmapPrimitiveProvider(() =>
        {
            var stream = this.slideMetaRenderer.Render(this.slideMeta.PackageReference.Id, this.slideMeta.Id);
            // Besides the stream, the source records this provider's name and both render
            // parameters.
            return new ContentLibraryBitmapPrimitiveSource { ProviderName = nameof(SlideMetaCachingBitmapPrimitiveProvider), RenderParam1 = this.slideMeta.PackageReference.Id, RenderParam2 = this.slideMeta.Id, Stream = stream };
        });

        protected override string GetCacheKey() => this.cacheKeyCalculator.Calculate(this.slideMeta, CacheItemType);

        protected override ICachingBitmapPrimitiveIdentifier GetSourceBitmapPrimitiveIdentifier() => new SlideMetaCachingBitmapPrimitiveIdentifier(this.slideMeta);

        /// <summary>
        /// Adds slide-specific tags to the package-reference identification done by the base class.
        /// </summary>
        private sealed class SlideMetaCachingBitmapPrimitiveIdentifier : ContentLibraryCachingBitmapPrimitiveIdentifier
        {
            private readonly ISlideMeta slideMeta;

            public SlideMetaCachingBitmapPrimitiveIdentifier(ISlideMeta slideMeta) : base(slideMeta.PackageReference)
            {
                this.slideMeta = slideMeta;
            }

            protected override IEnumerable<string> GetAdditionalIdentifyingTags()
            {
                // Example: a slide "Intro" with id "7" gives the tags "SlideMeta_Name: Intro" and
                // "SlideMeta_Id: 7", plus its type as text.
                return new[] { "SlideMeta_Name: " + this.slideMeta.Name, "SlideMeta_Id: " + this.slideMeta.Id, $"SlideMeta_Type: {this.slideMeta.Type}" };
            }
        }
    }
}
