/*
 * Supplies the cached thumbnail for one library character, stored as a FullBitmap400 cache item.
 * The CachingBitmapPrimitiveProvider base asks this class for a cache key, an identifier and, when
 * a fresh image is needed, a source provider. All three are built from the same character meta and
 * the crop returned by GetRenderCropType, so a cached bitmap is stored under the key of the image
 * that was actually rendered. The render goes through RetryingBitmapPrimitiveProvider with a
 * factory delegate, so a new render stream is requested each time that provider calls the
 * delegate.
 */
using System.Collections.Generic;
using System.IO;
using Zaldaren.ContentLibrary.ViewModel.Characters;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.Characters
{
    internal sealed class CharacterMetaCachingBitmapPrimitiveProvider : CachingBitmapPrimitiveProvider
    {
        private readonly ICacheKeyCalculator cacheKeyCalculator;
        private readonly ICharacterMetaRenderer characterMetaRenderer;
        private readonly ICharacterMeta characterMeta;
        /// <summary>
        /// Kept as it was requested; every use passes it through GetRenderCropType first.
        /// </summary>
        private readonly CropType cropType;

        public CharacterMetaCachingBitmapPrimitiveProvider(ICacheFactory cacheFactory,
            ICacheKeyCalculator cacheKeyCalculator, ICharacterMetaRenderer characterMetaRenderer,
            ICharacterMeta characterMeta, CropType cropType,
            ICachedBitmapPrimitiveChecksumValidator checksumValidator) : base(cacheFactory, CacheItemType.FullBitmap400,
            checksumValidator)
        {
            this.cacheKeyCalculator = cacheKeyCalculator;
            this.characterMetaRenderer = characterMetaRenderer;
            this.characterMeta = characterMeta;
            this.cropType = cropType;
        }

        protected override IBitmapPrimitiveProvider GetSourceBitmapPrimitiveProvider()
        {
            // The lambda defers the render: characterMetaRenderer.Render runs only when the
            // retrying provider calls it, not when this method returns.
            return new RetryingBitmapPrimitiveProvider(() => new ContentLibraryBitmapPrimitiveSource
            {
                ProviderName = nameof(CharacterMetaCachingBitmapPrimitiveProvider),
                RenderParam1 = characterMeta.Id,
                Stream = characterMetaRenderer.Render(characterMeta.Id, GetRenderCropType(cropType))
            });
        }

        protected override string GetCacheKey()
        {
            return cacheKeyCalculator.Calculate(characterMeta, GetRenderCropType(cropType));
        }

        protected override ICachingBitmapPrimitiveIdentifier GetSourceBitmapPrimitiveIdentifier()
        {
            return new CharacterMetaCachingBitmapPrimitiveIdentifier(characterMeta, GetRenderCropType(cropType));
        }

        /// <summary>
        /// Maps the requested crop to the crop actually rendered: the head shot, whatever was
        /// asked. The key, the identifier and the render call all go through this so that they
        /// agree.
        /// </summary>
        private static CropType GetRenderCropType(CropType cropType)
        {
            switch (cropType)
            {
                case CropType.Unknown:
                    return CropType.Headshot;
                default:
                    return CropType.Headshot;
            }
        }

        /// <summary>
        /// Describes the cached bitmap by the meta given to the base, plus two extra tags: the
        /// character type and the crop actually rendered.
        /// </summary>
        private sealed class CharacterMetaCachingBitmapPrimitiveIdentifier : ContentLibraryCachingBitmapPrimitiveIdentifier
        {
            private readonly CharacterType characterType;
            private readonly CropType cropType;

            public CharacterMetaCachingBitmapPrimitiveIdentifier(ICharacterMeta characterMeta, CropType cropType) :
                base(characterMeta)
            {
                // The type is read once here, and this class keeps only the type, not the meta
                // itself.
                characterType = characterMeta.CharacterType;
                this.cropType = cropType;
            }

            protected override IEnumerable<string> GetAdditionalIdentifyingTags()
            {
                return new[]
                {
                    $"CharacterType: {characterType.ToHumanReadableString()}",
                    $"CropType: {cropType.ToHumanReadableString()}"
                };
            }
        }
    }
}
