namespace ElbeLia.Commands;

using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.TextToSpeech.ViewModel;
using ElbeLia.Design.UI;
using ElbeLia.Design.UI.Ribbon;

/// <summary>
/// Ribbon "Text to Speech" command for Marker shapes.
/// Inherits generic text-to-speech generation from <see cref="RibbonTextToSpeechCommand"/>,
/// and applies marker specific behavior for audio asset and captions updates.
/// </summary>
[SuppressMessage("Design", "CA1001:Types that own disposable fields should be disposable", Justification = "Singleton")]
internal class RibbonMarkerTextToSpeech : RibbonTextToSpeechCommand
{
    /// <summary>
    /// Executes the marker text-to-speech process.
    /// Applies language-specific selection for marker shapes when running localized multi-language projects,
    /// then delegates to the base implementation for generalized generation and shape creation.
    /// </summary>
    protected override async Task OnExecuteAsync(params object[] values)
    {
        // Only the localized path with existing generation data regenerates from stored settings;
        // any other case falls back to the base flow, which gathers text and voice itself.
        if (Features.Localization.IsAvailable() &&
            exFormatterContext.MarkerAudioAsset?.GenerationData is not null)
        {
            string? synthesizedText = exFormatterContext.MarkerAudioAsset.GenerationData.GetSynthesizedText();
            var voice = (exFormatterContext.MarkerAudioAsset.GenerationData as ITextToSpeechGenerationData)?.Voice;

            // The stored text and voice belong to the primary language, so a secondary display
            // language swaps in the first marker's per-language values.
            if (Project.IsMultiLanguageProject &&
                Project.Languages.IsDisplayingPrimaryLanguage() == false)
            {
                // Only the first selected shape is consulted; if it is not a marker, the
                // primary-language text and voice are kept.
                if (exFormatterContext.Shapes.FirstOrDefault() is IMarkerShape markerShape)
                {
                    synthesizedText = markerShape.GetSynthesizedTextForLanguage(Project.Languages.DisplayLanguage);
                    voice = markerShape.GetVoiceForLanguage(Project.Languages.DisplayLanguage);
                }
            }

            // Passing CreateShape as the callback routes the result into the marker audio asset
            // rather than a new sound shape.
            await this.GetTextToSpeechAsync(null, synthesizedText, voice, this.CreateShape);
        }
        else
        {
            await base.OnExecuteAsync(values);
        }
    }

    /// <summary>
    /// Adds the generated audio to the library and sets it as the marker audio asset.
    /// Sets the captions asset on the markers and the text-to-speech properties (synthesized text, voice, etc.) on the audio asset.
    /// No shape is returned.
    /// </summary>
    protected override ITextToSpeechSoundShape? CreateShape(ITextToSpeechViewModel ttsViewModel)
    {
        // Calculate name based on text
        string? customName = AssetNameCalculator.CalculateDisplayNameFromText(ttsViewModel.SynthesizedText);

        // Add new audio asset into library
        var audioAsset = RibbonSoundFromFileCommand.AddSoundAssets(Project, mutableAudioAsset =>
        {
            // A blank or whitespace derived name leaves the library's default display name in
            // place.
            if (!string.IsNullOrWhiteSpace(customName))
            {
                // change name in library
                mutableAudioAsset.DisplayName = Path.ChangeExtension(customName, mutableAudioAsset.AssetFileExtension);
            }

            // Word timings are copied only when the asset supports media timing data; other assets
            // skip it silently.
            if (mutableAudioAsset is IMutableMediaAsset mutableMediaAsset)
            {
                mutableMediaAsset.WordTimings = ttsViewModel.WordTimings;
            }
        }, ttsViewModel.AudioFilePath).SingleOrDefault();

        // Set ribbon context
        exFormatterContext.MarkerAudioAsset = audioAsset;

        //  add captions
        var captionsAssetGuid = Guid.Empty;
        // When captions are off, the markers keep their existing captions asset and the stored
        // captions Guid stays Guid.Empty.
        if (ttsViewModel.GenerateCaptions)
        {
            // One captions asset is shared by every selected marker, and each gets the same
            // reference, even when it is null.
            IAsset? captionsAsset = CreateClosedCaptionsAsset(ttsViewModel, audioAsset);
            foreach (IClosedCaptionedAudio markerShape in exFormatterContext.Shapes.OfType<IMarkerShape>())
            {
                if (markerShape is not null)
                {
                    markerShape.ClosedCaptionsAsset = captionsAsset;
                }
            }

            if (captionsAsset is not null)
            {
                // Get guid of captions
                captionsAssetGuid = captionsAsset.Guid;
            }
        }

        // Generation data is only recorded with localization available, which is also what enables
        // regeneration in OnExecuteAsync.
        if (Features.Localization.IsAvailable())
        {
            if (audioAsset is not null)
            {
                audioAsset.GenerationData = new TextToSpeechSoundProperties((ISound)null)
                {
                    SynthesizedText = ttsViewModel.SynthesizedText,
                    Voice = ttsViewModel.Voice,
                    GenerateCaptions = ttsViewModel.GenerateCaptions,

                    // Get asset guid on shape
                    ClosedCaptionsAssetGuid = captionsAssetGuid,
                    SourceChecksum = ttsViewModel.SourceChecksum,
                };
            }
        }

        // The audio is attached to the marker context, so no new shape is handed back to the base
        // command.
        return default;
    }
}
