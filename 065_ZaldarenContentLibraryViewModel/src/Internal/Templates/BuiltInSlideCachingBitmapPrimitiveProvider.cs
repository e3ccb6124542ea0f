/*
 * Gives a built-in slide's bitmap to the CachingBitmapPrimitiveProvider base. The base class gets
 * a cache key computed from the slide meta and the Slide372 item type, together with a source
 * provider that renders the slide.
 */
using Zaldaren.ContentLibrary.ViewModel.Templates;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.Templates
{
    internal sealed class BuiltInSlideCachingBitmapPrimitiveProvider : CachingBitmapPrimitiveProvider
    {
        /// <summary>
        /// Inside this class the name CacheItemType refers to this constant and not to the enum.
        /// This is why the constructor spells out ViewModel.CacheItemType.Slide372 while
        /// GetCacheKey uses the constant.
        /// </summary>
        private const CacheItemType CacheItemType = ViewModel.CacheItemType.Slide372;
        private readonly ICacheKeyCalculator cacheKeyCalculator;
        private readonly IBuiltInSlide builtInSlide;
        private readonly IBuiltInSlideMeta builtInSlideMeta;

        public BuiltInSlideCachingBitmapPrimitiveProvider(ICacheFactory cacheFactory, ICacheKeyCalculator cacheKeyCalculator, IBuiltInSlide builtInSlide, IBuiltInSlideMeta builtInSlideMeta) : base(cacheFactory, ViewModel.CacheItemType.Slide372, null)
        {
            this.cacheKeyCalculator = cacheKeyCalculator;
            this.builtInSlide = builtInSlide;
            this.builtInSlideMeta = builtInSlideMeta;
        }

        protected override IBitmapPrimitiveProvider GetSourceBitmapPrimitiveProvider()
        {
            // Rendering is deferred in a lambda, so the slide is rendered only when the retrying
            // provider asks for it.
            return new RetryingBitmapPrimitiveProvider(() => this.builtInSlide.Render());
        }

        protected override string GetCacheKey()
        {
            return this.cacheKeyCalculator.Calculate(this.builtInSlideMeta, CacheItemType);
        }
    }
}
