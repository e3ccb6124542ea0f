/*
 * Factory whose Create returns a CompositeSoundTranslatableString for the given target and asset;
 * that object then picks the speech handler per language.
 */
using Zaldaren.Design;
using Zaldaren.Globalization;
using Zaldaren.Design.Ai;
using Zaldaren.Design.Ai.Audio;
using Zaldaren.Design.Localization;

namespace ElbeLia.Localization;

public sealed class GenerationDataTranslatableStringBuilder : IGenerationDataTranslatableStringBuilder
{
    public ITranslationTextUnit Create(TranslationTarget target, IAsset asset)
    {
        return new CompositeSoundTranslatableString(target, asset);
    }
}
