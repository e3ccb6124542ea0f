/*
 * Supplies preview bitmaps for the last selected slide through a cache whose keys come from the
 * cache key calculator and the Slide372 item type. On each request for a source it picks a
 * provider by slide kind. Built-in slides go to a built-in caching provider that shares this cache
 * factory. Other slides are rendered by package id and meta id through the template factory's
 * slide renderer, wrapped in a retrying provider.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal.Templates
{
    using System.IO;
    using System.Linq;

    using Zaldaren.ContentLibrary.ViewModel.Templates;
    using Zaldaren.ThreeSixty.Model;

    internal sealed class SlidePreviewImageCachingBitmapPrimitiveProvider : CachingBitmapPrimitiveProvider
    {
        /// <summary>
        /// The same item type goes to the base constructor and to GetCacheKey, so cached entries
        /// and the keys used to look them up agree.
        /// </summary>
        private const CacheItemType CacheItemType = ViewModel.CacheItemType.Slide372;

        private readonly ICacheKeyCalculator cacheKeyCalculator;
        private readonly ITemplateFactory templateFactory;
        private readonly ISelection selection;

        public SlidePreviewImageCachingBitmapPrimitiveProvider(ICacheFactory cacheFactory, ICacheKeyCalculator cacheKeyCalculator, ITemplateFactory templateFactory, ISelection selection)
            : base(cacheFactory, CacheItemType, null)
        {
            this.cacheKeyCalculator = cacheKeyCalculator;
            this.templateFactory = templateFactory;
            this.selection = selection;
        }

        protected override IBitmapPrimitiveProvider GetSourceBitmapPrimitiveProvider()
        {
            // The choice follows the item that is last in the selection when this is called.
            var builtInSlideMeta = this.selection.Current.Last() as IBuiltInSlideMeta;

            if (builtInSlideMeta != null)
            {
                return new BuiltInSlideCachingBitmapPrimitiveProvider(this.CacheFactory, this.cacheKeyCalculator, builtInSlideMeta.Slide, builtInSlideMeta);
            }

            // The lambda reads the selection only when invoked, not when it is created, so a
            // render uses whichever slide is last at that moment.
            return new RetryingBitmapPrimitiveProvider(() =>
                {
                    var contentLibrarySlideMeta = this.selection.Current.Last();
                    var packageId = contentLibrarySlideMeta.PackageReference.Id;
                    var metaId = contentLibrarySlideMeta.Id;
                    Stream stream = this.templateFactory.SlideMetaRenderer.Render(packageId, metaId);

                    // Besides the rendered stream, the source records this provider's name and the
                    // two ids that were passed to Render.
                    var source = new ContentLibraryBitmapPrimitiveSource
                        {
                            ProviderName = "SlidePreviewImageCachingBitmapPrimitiveProvider",
                            RenderParam1 = packageId,
                            RenderParam2 = metaId,
                            Stream = stream
                        };

                    return source;
                });
        }

        protected override string GetCacheKey()
        {
            // The same slide and item type always give the key the calculator returns for them, so
            // reselecting a slide can hit its cached bitmap.
            return this.cacheKeyCalculator.Calculate(this.selection.Current.Last(), CacheItemType);
        }
    }
}
