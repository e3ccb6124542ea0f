/*
 * Exposes an asset's synthesized-speech script as a translatable string and writes translated
 * audio back to the asset as language variants. The constructor takes a snapshot of the generation
 * data from the existing language variants. The query overrides read that snapshot to decide
 * whether a language needs translating and which text to return. SetTargetGenerationDataForCulture
 * runs after a translation. It builds a new audio asset from the produced files, registers it as
 * the language's variant and asks every slide using the source asset to recalculate its timing for
 * that language.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autofac;
using Zaldaren.Configuration;
using Zaldaren.Design.Ai.Captions;
using Zaldaren.Design.TextToSpeech;
using Zaldaren.Doubles.IO;
using Zaldaren.Globalization;
using Zaldaren.Globalization.HumanTranslationReview;
using Zaldaren.Model;
using Zaldaren.Translation;
using Microsoft.VisualStudio.Threading;

namespace Zaldaren.Design.Localization;

public abstract class GenerationDataTranslatableString : CultureSpecificTranslatableString
{
    protected readonly ITranslatableGenerationData? generationData;
    protected readonly AssetVariants variants;
    protected readonly IAsset asset;
    protected readonly TranslationTarget target;

    JoinableTaskFactory joinableTaskFactory;
    IEnumerable<string> groupIds;

    /// <summary>
    /// Resolved from the container on first access and cached in the field afterwards.
    /// </summary>
    protected JoinableTaskFactory JoinableTaskFactory => joinableTaskFactory ?? (joinableTaskFactory = ContainerFactoryBase.Container.Resolve<JoinableTaskFactory>());

    public override TranslationUnitFormat TranslationUnitFormat => TranslationUnitFormat.PlainText;
    /// <summary>
    /// Computed on first access from Parent and cached; a null result is recomputed on every
    /// access.
    /// </summary>
    public override IEnumerable<string> GroupIds => groupIds ??= TranslationUnitHelper.GetTranslationGroupIdsForAsset(Parent as IAsset);

    /// <summary>
    /// Keyed by language name; filled only in the constructor, so languages or variants added later
    /// are not in it.
    /// </summary>
    protected Dictionary<string, ITranslatableGenerationData> VariantGenerationData { get; } = [];

    /// <summary>
    /// The source text passed to the base is the script with SSML stripped. The existing localized
    /// text comes from the asset's own generation data, or null when that data is not translatable.
    /// </summary>
    protected GenerationDataTranslatableString(TranslationTarget target, IAsset asset)
        : base(
            asset,
            asset.UniqueKey,
            string.Empty,
            GetStrippedSourceText(asset),
            asset.DisplayName,
            $"Synthesized text for {asset.DisplayName}",
            (asset.GenerationData as ITranslatableGenerationData)?.LocalizedText,
            false,
            new TranslationsPath
            {
                PlayerObjectType = PlayerObjectType.Asset,
                JumpToContextId = string.Empty,
                Id = asset.UniqueKey,
            },
            new TranslationMetaData(asset)
            {
                Type = "script"
            })
    {
        this.asset = asset;
        this.target = target;
        generationData = asset.GenerationData as ITranslatableGenerationData;
        variants = asset.Variants;

        // Initialize VariantGenerationData
        foreach (var language in ProjectProvider.Current.Languages)
        {
            // Languages without a variant, or whose variant's generation data is not translatable,
            // get no entry. The base-class logic then handles them.
            if (!variants.HasVariantForLanguage(language))
            {
                continue;
            }

            var variantAsset = variants.GetAssetForLanguage(language);
            if (variantAsset.GenerationData is ITranslatableGenerationData translatableGenerationData)
            {
                VariantGenerationData[language.Name] = translatableGenerationData;
            }
        }
    }

    /// <summary>
    /// Creates an audio asset from audioFile, names it from the translated text with the audio file
    /// extension, and stores the generation data and word timings on it. Captions are chosen as
    /// follows. For VideoLanguages the captions are copied from the current variant. When captions
    /// are to be generated, they are built from closedCaptionsFile. Otherwise the current variant's
    /// captions are kept.
    /// </summary>
    protected void SetTargetGenerationDataForCulture(ILanguage language, string audioFile, string closedCaptionsFile, ITranslatableGenerationData translatableGenerationData, WordTiming[] wordTimings, AudioImportSource audioImportSource)
    {
        var targetAsset = ProjectProvider.Current.Assets.CreateAudioAsset(audioFile, null, audioImportSource, mutableAudioAsset =>
        {
            mutableAudioAsset.DisplayName = System.IO.Path.ChangeExtension(AssetNameCalculator.CalculateDisplayNameFromText(translatableGenerationData.Text), mutableAudioAsset.AssetFileExtension);
            mutableAudioAsset.GenerationData = translatableGenerationData;
            mutableAudioAsset.WordTimings = wordTimings;
            if (target == TranslationTarget.VideoLanguages)
            {
                if (variants.GetAssetForLanguage(language) is IMediaAsset variantMediaAsset)
                {
                    mutableAudioAsset.ClosedCaptionsAsset = variantMediaAsset.ClosedCaptionsAsset;
                    mutableAudioAsset.HasClosedCaptions = variantMediaAsset.HasClosedCaptions;
                }
            }
            else if (translatableGenerationData is { GenerateClosedCaptions: true })
            {
                // When the captions file is empty or missing this yields null, so the new asset
                // ends up with no captions at all. It does not fall back to the existing variant's
                // captions.
                mutableAudioAsset.ClosedCaptionsAsset = CreateClosedCaptionsAsset(closedCaptionsFile, mutableAudioAsset.DisplayName);

                mutableAudioAsset.HasClosedCaptions = mutableAudioAsset.ClosedCaptionsAsset != null;
            }
            else if (variants.GetAssetForLanguage(language) is IMediaAsset existingMediaAsset)
            {
                mutableAudioAsset.ClosedCaptionsAsset = existingMediaAsset.ClosedCaptionsAsset;
                mutableAudioAsset.HasClosedCaptions = existingMediaAsset.HasClosedCaptions;
            }
        }) as IAudioAsset;

        // The variant is replaced before the timing pass, so a recalculation that reads the
        // language's variant finds the new audio.
        variants.SetAssetForLanguage(language, targetAsset);

        // Distinct stops a slide that consumes the asset more than once from being recalculated
        // more than once.
        var affectedSlides = asset.Consumers.Where(consumer => consumer.ConsumerSlide is ISlideBase).Select(consumer => consumer.ConsumerSlide as ISlideBase).Distinct();
        foreach (var slide in affectedSlides)
        {
            slide.RecalculateTimingForLanguage(language);
        }
    }

    /// <summary>
    /// Returns null for an empty path or a file that does not exist. A mutable result gets a
    /// display name calculated from the audio asset's name, and its OriginalFilename is set to
    /// match.
    /// </summary>
    static IAsset CreateClosedCaptionsAsset(string captionsFilePath, string displayName)
    {
        if (string.IsNullOrEmpty(captionsFilePath) || !File.Exists(captionsFilePath))
        {
            return null;
        }

        var closedCaptionsFileService = new ClosedCaptionsFileService(ProjectProvider.Current, new PathWrapper(), new FileSystemWrapper());
        var closedCaptionsAsset = closedCaptionsFileService.CreateClosedCaptionsAsset(captionsFilePath, null);
        if (closedCaptionsAsset is IMutableAsset mutableClosedCaptionsAsset)
        {
            mutableClosedCaptionsAsset.CalculateDisplayName(displayName);
            mutableClosedCaptionsAsset.OriginalFilename = mutableClosedCaptionsAsset.DisplayName;
        }

        return closedCaptionsAsset;
    }

    /// <summary>
    /// A language that already has variant data is retranslated only when the source checksum has
    /// changed. For example, stored "abc" with incoming "abc" gives false. Without variant data,
    /// the video-translation feature combined with the project's TTS-audio flag forces true.
    /// Otherwise the base class decides.
    /// </summary>
    public override bool ShouldBeTranslatedForLanguage(ILanguage language, string sourceCheckSum)
    {
        if (VariantGenerationData.TryGetValue(language.Name, out var value))
        {
            return sourceCheckSum != value.SourceChecksum;
        }

        if (FeatureExtensions.IsAvailable(Features.LocalizationVideoTranslation, false) && ProjectFile.Current.Project.LocalizationTranslateTtsAudio)
        {
            return true;
        }

        return base.ShouldBeTranslatedForLanguage(language, sourceCheckSum);
    }

    /// <summary>
    /// With Localization available, the variant's text takes precedence over the base class's
    /// stored translation.
    /// </summary>
    public override string GetLocalizedTextForLanguage(ILanguage language)
    {
        return FeatureExtensions.IsAvailable(Features.Localization, false) && VariantGenerationData.TryGetValue(language.Name, out var data)
            ? data.Text
            : base.GetLocalizedTextForLanguage(language);
    }

    /// <summary>
    /// Returns the same variant text as GetLocalizedTextForLanguage, because plain-text units have
    /// no separate document form.
    /// </summary>
    public override string GetLocalizedDocumentForLanguage(ILanguage language)
    {
        return FeatureExtensions.IsAvailable(Features.Localization, false) && VariantGenerationData.TryGetValue(language.Name, out var data)
            ? data.Text
            : base.GetLocalizedDocumentForLanguage(language);
    }

    /// <summary>
    /// Static because it is called in the base-constructor arguments, before instance members are
    /// usable. SSML markup is stripped only when the text opts into SSML; otherwise the text is
    /// returned unchanged.
    /// </summary>
    internal static string GetStrippedSourceText(IAsset asset)
    {
        var sourceText = (asset.GenerationData as ITranslatableGenerationData)?.Text;
        if (SsmlHelper.OptedInToSsml(sourceText))
        {
            sourceText = SsmlHelper.StripSsml(sourceText, true);
        }
        return sourceText;
    }
}
