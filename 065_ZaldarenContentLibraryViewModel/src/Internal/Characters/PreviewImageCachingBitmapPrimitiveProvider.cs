/*
 * Supplies the cached preview bitmap for the current character selection. Both overrides branch
 * the same way. With no character configuration they use the selected character meta; otherwise
 * they switch on illustrated versus photographic and cast the configuration to the matching
 * interface. GetCacheKey builds the key from the same inputs that GetSourceBitmapPrimitiveProvider
 * renders from, so the two must change together or cached images would be served for the wrong
 * selection. The crop type fixed at construction goes into every key and every render.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal.Characters
{
    using System;
    using System.IO;
    using ThreeSixty.Model;
    using ContentLibrary.ViewModel.Characters;

    internal sealed class PreviewImageCachingBitmapPrimitiveProvider : CachingBitmapPrimitiveProvider
    {
        /// <summary>
        /// This constant reuses the enum's name, so the enum is written with its full namespace to
        /// refer to the type rather than the constant.
        /// </summary>
        private const CacheItemType CacheItemType = ContentLibrary.ViewModel.CacheItemType.FullBitmap1024;

        private readonly ICacheKeyCalculator cacheKeyCalculator;
        private readonly ISelection selection;
        private readonly ICharacterFactory characterFactory;
        private readonly CropType cropType;

        public PreviewImageCachingBitmapPrimitiveProvider(
            ICacheFactory cacheFactory,
            ICacheKeyCalculator cacheKeyCalculator,
            ISelection selection,
            ICharacterFactory characterFactory,
            CropType cropType)
            : base(cacheFactory, CacheItemType, null)
        {
            this.cacheKeyCalculator = cacheKeyCalculator;
            this.selection = selection;
            this.characterFactory = characterFactory;
            this.cropType = cropType;
        }

        protected override IBitmapPrimitiveProvider GetSourceBitmapPrimitiveProvider()
        {
            if (selection.CharacterConfiguration == null)
            {
                // Nothing configured, so the image is rendered from the character meta.
                // selection.Current is read inside the delegate, so it is evaluated when the
                // delegate runs, not when this provider is built.
                return new RetryingBitmapPrimitiveProvider(() =>
                {
                    string characterId = selection.Current.Id;

                    Stream stream = characterFactory.CharacterMetaRenderer.Render(characterId, cropType);

                    // The RenderParam values record the provider name, the renderer's runtime type
                    // name and the render inputs alongside the image stream.
                    return new ContentLibraryBitmapPrimitiveSource
                    {
                        ProviderName = nameof(PreviewImageCachingBitmapPrimitiveProvider),
                        RenderParam1 = characterFactory.CharacterMetaRenderer.GetType().FullName,
                        RenderParam2 = characterId,
                        Stream = stream
                    };
                });
            }

            switch (selection.CharacterConfiguration.CharacterType)
            {
                case CharacterType.Illustrated:
                    // The cast relies on CharacterType matching the configuration's interface; a
                    // mismatch throws InvalidCastException here.
                    IIllustratedCharacterConfiguration illustratedCharacterConfiguration =
                        (IIllustratedCharacterConfiguration)selection.CharacterConfiguration;

                    // Unlike the meta branch, this captures the configuration reference when the
                    // provider is created. Replacing selection.CharacterConfiguration afterwards
                    // does not change what this delegate renders.
                    return new RetryingBitmapPrimitiveProvider(() =>
                    {
                        // Only the illustrated render gets the cache item's maximum dimension. The
                        // meta and photographic renderers take just their ids and the crop.
                        Stream stream = characterFactory.IllustratedCharacterRenderer.RenderBitmap(
                            illustratedCharacterConfiguration.CharacterId,
                            illustratedCharacterConfiguration.Expression,
                            illustratedCharacterConfiguration.Pose,
                            illustratedCharacterConfiguration.Perspective,
                            cropType,
                            CacheItemType.GetMaxDimension());

                        return new ContentLibraryBitmapPrimitiveSource
                        {
                            ProviderName = nameof(PreviewImageCachingBitmapPrimitiveProvider),
                            RenderParam1 = characterFactory.IllustratedCharacterRenderer.GetType().FullName,
                            RenderParam2 = illustratedCharacterConfiguration.CharacterId,
                            RenderParam3 = illustratedCharacterConfiguration.Expression.ToString(),
                            RenderParam4 = illustratedCharacterConfiguration.Pose.ToString(),
                            RenderParam5 = illustratedCharacterConfiguration.Perspective.ToString(),
                            Stream = stream
                        };
                    });
                case CharacterType.Photographic:
                    IPhotographicCharacterConfiguration photographicCharacterConfiguration =
                        (IPhotographicCharacterConfiguration)selection.CharacterConfiguration;
                    // A photographic render depends only on the character id, the pose id and the
                    // crop.
                    return new RetryingBitmapPrimitiveProvider(() =>
                    {
                        Stream stream = characterFactory.PhotographicCharacterRenderer.Render(
                            photographicCharacterConfiguration.CharacterId,
                            photographicCharacterConfiguration.PoseId,
                            cropType);

                        return new ContentLibraryBitmapPrimitiveSource
                        {
                            ProviderName = nameof(PreviewImageCachingBitmapPrimitiveProvider),
                            RenderParam1 = characterFactory.PhotographicCharacterRenderer.GetType().FullName,
                            RenderParam2 = photographicCharacterConfiguration.CharacterId,
                            RenderParam3 = photographicCharacterConfiguration.PoseId,
                            Stream = stream
                        };
                    });
                default:
                    // Any type other than the two known ones throws, and the message names the
                    // method and the value received.
                    throw new ArgumentOutOfRangeException(
                        $"[{nameof(PreviewImageCachingBitmapPrimitiveProvider)}.{nameof(GetSourceBitmapPrimitiveProvider)}] Unexpected character type: {selection.CharacterConfiguration.CharacterType}");
            }
        }

        protected override string GetCacheKey()
        {
            // The meta key uses only the meta and the crop type, while the configuration keys also
            // include the cache item type.
            if (selection.CharacterConfiguration == null)
            {
                return cacheKeyCalculator.Calculate(selection.Current, cropType);
            }

            // Mirrors the branch in GetSourceBitmapPrimitiveProvider, so each rendered image is
            // stored under a key built from the same configuration.
            switch (selection.CharacterConfiguration.CharacterType)
            {
                case CharacterType.Illustrated:
                    IIllustratedCharacterConfiguration illustratedCharacterConfiguration =
                        (IIllustratedCharacterConfiguration)selection.CharacterConfiguration;

                    return cacheKeyCalculator.Calculate(
                        illustratedCharacterConfiguration, cropType, CacheItemType);
                case CharacterType.Photographic:
                    IPhotographicCharacterConfiguration photographicCharacterConfiguration =
                        (IPhotographicCharacterConfiguration)selection.CharacterConfiguration;

                    return cacheKeyCalculator.Calculate(
                        photographicCharacterConfiguration, cropType, CacheItemType);
                default:
                    throw new ArgumentOutOfRangeException(
                        $"[{nameof(PreviewImageCachingBitmapPrimitiveProvider)}.{nameof(GetCacheKey)}] Unexpected character type: {selection.CharacterConfiguration.CharacterType}");
            }
        }
    }
}
