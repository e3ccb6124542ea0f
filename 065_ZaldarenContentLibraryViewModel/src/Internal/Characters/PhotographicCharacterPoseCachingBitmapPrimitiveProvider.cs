/*
 * Supplies a cached 256-size thumbnail for one photographic character pose at a given crop. The
 * base class gets the cache factory and the fixed cache item type. This class builds the cache key
 * from the configuration, crop and type, and provides a source whose delegate renders a thumbnail
 * or yields no stream.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal.Characters
{
    using global::Zaldaren.ThreeSixty.Model;
    using ViewModel.Characters;

    internal sealed class PhotographicCharacterPoseCachingBitmapPrimitiveProvider : CachingBitmapPrimitiveProvider
    {
        /// <summary>
        /// Used for the base constructor and the cache key. The thumbnail render call below does
        /// not receive a size from it.
        /// </summary>
        private const ViewModel.CacheItemType CacheItemType = ViewModel.CacheItemType.FullBitmap256;

        private readonly ICacheKeyCalculator cacheKeyCalculator;
        private readonly ICharacterFactory characterFactory;
        private readonly IPhotographicCharacterConfiguration configuration;
        private readonly CropType cropType;

        public PhotographicCharacterPoseCachingBitmapPrimitiveProvider(
            ICacheFactory cacheFactory,
            ICacheKeyCalculator cacheKeyCalculator,
            ICharacterFactory characterFactory,
            IPhotographicCharacterConfiguration configuration,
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
            // The download check runs inside the delegate, so it reflects library state at the
            // moment the delegate is invoked.
            return new RetryingBitmapPrimitiveProvider(
                () =>
                {
                    // If the character is not downloaded, the stream is null. Otherwise the
                    // thumbnail is rendered from character id, pose id and crop.
                    var stream = !characterFactory.Library.IsDownloaded(configuration.CharacterId)
                                     ? null
                                     : characterFactory.PhotographicCharacterRenderer.RenderThumbnail(
                                         configuration.CharacterId,
                                         configuration.PoseId,
                                         cropType);

                    // Only two render parameters apply here: the character id and the pose id.
                    return new ContentLibraryBitmapPrimitiveSource
                    {
                        ProviderName = nameof(PhotographicCharacterPoseCachingBitmapPrimitiveProvider),
                        RenderParam1 = configuration.CharacterId,
                        RenderParam2 = configuration.PoseId,
                        Stream = stream
                    };
                });
        }

        /// <summary>
        /// Equal configuration and crop give equal keys, because the cache item type is constant.
        /// </summary>
        protected override string GetCacheKey()
        {
            return cacheKeyCalculator.Calculate(configuration, cropType, CacheItemType);
        }
    }
}
