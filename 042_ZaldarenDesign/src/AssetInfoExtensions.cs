/*
 * Decides whether an asset is text-to-speech audio. With localization available it checks the
 * generation data; otherwise it checks whether the first consumer is a sound shape sourced from
 * text-to-speech.
 */
using System.Linq;
using Zaldaren.Configuration;
using Zaldaren.Design.Shapes;
using Zaldaren.Enums;

namespace Zaldaren.Design;

public static class AssetInfoExtensions
{
    public static bool IsTextToSpeechAsset(this AssetInfo assetInfo)
    {
        if (Features.Localization.IsAvailable(false))
        {
            return assetInfo.Asset.GenerationData is ITextToSpeechGenerationData;
        }

        if (assetInfo.Asset is IAudioAsset)
        {
            return assetInfo.Consumers.FirstOrDefault() is ITextToSpeechSoundShape soundShape &&
                   soundShape.SoundSourceType == SoundSourceType.TextToSpeech;
        }

        return false;
    }
}
