/*
 * Supplies the cached head bitmap for one illustrated character configuration, keyed by that
 * configuration, the headshot crop and the HeadBitmap372 item type. When the cache needs a new
 * image, the source provider renders the head at the item type's maximum dimension for the
 * configured expression and perspective. It passes the character id, expression and perspective as
 * render parameters.
 */
using Zaldaren.ContentLibrary.ViewModel.Characters;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.Characters
{
    internal sealed class IllustratedCharacterExpressionCachingBitmapPrimitiveProvider : CachingBitmapPrimitiveProvider
    {
        /// <summary>
        /// Inside this class the constant shadows the enum name, so CacheItemType below means this
        /// value. The base constructor names the enum value directly, and the two must stay equal.
        /// </summary>
        private const CacheItemType CacheItemType = ViewModel.CacheItemType.HeadBitmap372;
        private readonly ICacheKeyCalculator cacheKeyCalculator;
        private readonly ICharacterFactory characterFactory;
        private readonly IIllustratedCharacterConfiguration configuration;

        public IllustratedCharacterExpressionCachingBitmapPrimitiveProvider(ICacheFactory cacheFactory, ICacheKeyCalculator cacheKeyCalculator, ICharacterFactory characterFactory, IIllustratedCharacterConfiguration configuration) : base(
            cacheFactory, ViewModel.CacheItemType.HeadBitmap372, null)
        {
            this.cacheKeyCalculator = cacheKeyCalculator;
            this.characterFactory = characterFactory;
            this.configuration = configuration;
        }

        protected override IBitmapPrimitiveProvider GetSourceBitmapPrimitiveProvider()
        {
            return new RetryingBitmapPrimitiveProvider(() => new ContentLibraryBitmapPrimitiveSource
            {
                ProviderName = nameof(IllustratedCharacterExpressionCachingBitmapPrimitiveProvider),
                RenderParam1 = configuration.CharacterId,
                RenderParam2 = configuration.Expression.ToString(),
                RenderParam3 = configuration.Perspective.ToString(),
                Stream = characterFactory.Library.IsDownloaded(configuration.CharacterId) ? characterFactory.IllustratedCharacterRenderer.RenderHeadBitmap(
                    configuration.CharacterId,
                    configuration.Expression,
                    configuration.Perspective,
                    CacheItemType.GetMaxDimension()) : null
            });
        }

        /// <summary>
        /// The key always uses Headshot together with the HeadBitmap372 item type, so the key has
        /// to change together with the render size.
        /// </summary>
        protected override string GetCacheKey()
        {
            return cacheKeyCalculator.Calculate(configuration, ThreeSixty.Model.CropType.Headshot, CacheItemType);
        }
    }
}
