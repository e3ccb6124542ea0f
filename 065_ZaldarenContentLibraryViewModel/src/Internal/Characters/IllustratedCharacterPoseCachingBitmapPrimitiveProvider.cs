/*
 * Supplies a cached 512-size bitmap of one illustrated character configuration (character,
 * expression, pose, perspective) at a given crop. The base class receives the cache factory and
 * the fixed cache item type. This class adds two things: a cache key built from the configuration,
 * crop and that type, and a source provider whose delegate renders the image or yields no stream.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal.Characters
{
    using Zaldaren.ThreeSixty.Model;
    using ViewModel.Characters;

    internal sealed class IllustratedCharacterPoseCachingBitmapPrimitiveProvider : CachingBitmapPrimitiveProvider
    {
        /// <summary>
        /// This one constant feeds the base constructor, the render size and the cache key.
        /// Changing it changes all three together, so cached entries stay consistent with what is
        /// rendered.
        /// </summary>
        private const ViewModel.CacheItemType CacheItemType = ViewModel.CacheItemType.FullBitmap512;

        private readonly ICacheKeyCalculator cacheKeyCalculator;
        private readonly ICharacterFactory characterFactory;
        private readonly IIllustratedCharacterConfiguration configuration;
        private readonly CropType cropType;

        public IllustratedCharacterPoseCachingBitmapPrimitiveProvider(
            ICacheFactory cacheFactory,
            ICacheKeyCalculator cacheKeyCalculator,
            ICharacterFactory characterFactory,
            IIllustratedCharacterConfiguration configuration,
            CropType cropType)
            : base(cacheFactory, CacheItemType)
        {
            this.cacheKeyCalculator = cacheKeyCalculator;
            this.characterFactory = characterFactory;
            this.configuration = configuration;
            this.cropType = cropType;
        }

        protected override IBitmapPrimitiveProvider GetSourceBitmapPrimitiveProvider()
        {
            // The download check sits inside the delegate, so it reads library state when the
            // delegate runs, not when this provider is created.
            return new RetryingBitmapPrimitiveProvider(
                () =>
                {
                    // If the character is not downloaded, the stream is null and the renderer is
                    // not called. Otherwise the bitmap is rendered no larger than the cache item
                    // type's maximum dimension.
                    var stream = !characterFactory.Library.IsDownloaded(configuration.CharacterId)
                                     ? null
                                     : characterFactory.IllustratedCharacterRenderer.RenderBitmap(
                                         configuration.CharacterId,
                                         configuration.Expression,
                                         configuration.Pose,
                                         configuration.Perspective,
                                         cropType,
                                         CacheItemType.GetMaxDimension());

                    // The source carries the provider name and the render inputs as strings
                    // alongside the stream. The enums are stored through ToString.
                    return new ContentLibraryBitmapPrimitiveSource
                    {
                        ProviderName = nameof(IllustratedCharacterPoseCachingBitmapPrimitiveProvider),
                        RenderParam1 = configuration.CharacterId,
                        RenderParam2 = configuration.Expression.ToString(),
                        RenderParam3 = configuration.Pose.ToString(),
                        RenderParam4 = configuration.Perspective.ToString(),
                        Stream = stream
                    };
                });
        }

        /// <summary>
        /// Two providers with equal configuration and crop produce the same key, because the cache
        /// item type is fixed.
        /// </summary>
        protected override string GetCacheKey()
        {
            return cacheKeyCalculator.Calculate(configuration, cropType, CacheItemType);
        }
    }
}
