using System.Linq;
using Zaldaren.Design;
namespace ElbeLia.Localization;

using Design;

class TranslatableMediaCounts
{
    public int TtsCount { get; }
    public int VideoCount { get; }
    public bool HasTranslatableMedia => TtsCount + VideoCount > 0;

    public TranslatableMediaCounts(IAssets assets)
    {
        // Get all the variant asset references
        var variantAssetGuids = assets.OfType<IMediaAsset>()
            .SelectMany(item => item.Variants.GetAssetGuids())
            .ToHashSet();

        // A null IsTranslatable counts as translatable; assets with no consumers are not counted.
        var translatableAssetsInUse = assets.Where(item =>
                !variantAssetGuids.Contains(item.Guid) && item.IsTranslatable.GetValueOrDefault(defaultValue: true) &&
                item.Consumers.Count > 0)
            .ToList();

        // Count the number of SSML (to exclude Video Assets that may have speech in them)
        TtsCount = translatableAssetsInUse.Count(
            mediaAsset => mediaAsset.GenerationData is ITranslatableGenerationData && mediaAsset is not IVideoAsset);
        // Every translatable video counts here, whether or not it has generation data.
        VideoCount = translatableAssetsInUse.OfType<IVideoAsset>().Count();
    }
}
