/*
 * Edits the script of the one selected text-to-speech sound and swaps its audio for the newly
 * generated file. OnExecuteAsync chooses the starting script and voice. It then hands them to the
 * inherited GetTextToSpeechAsync with AssignToShape as the commit callback. AssignToShape builds
 * the new audio asset and stores the generation settings on either the asset or the shape,
 * depending on whether the localization feature is available. SetEnabledState limits the command
 * to a single selected text-to-speech sound.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

using Zaldaren.Configuration;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.TextToSpeech.ViewModel;
using Zaldaren.Design.UI;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Design.WordTimings;
using Zaldaren.Model;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;

using Language = Zaldaren.Translation.Language;

namespace Zaldaren.Design.Commands;

[Command("EditTextToSpeech")]
internal class EditTextToSpeechCommand : RibbonTextToSpeechCommand
{
    public override string Text => Design.Properties.Resources.TextToSpeech;

    protected override bool IsNewShape => false;

    protected EditTextToSpeechCommand()
    {
        // The enabled state is recomputed when the project, the slide or the shape selection
        // changes.
        Events = ProjectEvent.CurrentProjectChanged | ProjectEvent.CurrentSlideChanged | ProjectEvent.ShapeSelectionChanged;
        Image = StockResources.GetSharedImage(StockImages.TextToSpeechMenuItem);
    }

    protected override async Task OnExecuteAsync(params object[] values)
    {
        // Without a text-to-speech sound in the formatter context there is nothing to edit, so the
        // command returns quietly.
        if (FormatterContext.Sound is not ITextToSpeechSoundShape soundShape)
        {
            return;
        }

        string? synthesizedText = null;
        Design.TextToSpeech.IVoice? voiceForSynthesizedText = null;

        // A string passed as the first argument overrides the stored script. Otherwise the script
        // is read from a composite sound. If the sound is neither, the text stays null.
        if (values?.FirstOrDefault() is string valueText)
        {
            synthesizedText = valueText;
        }
        else if (FormatterContext.Sound is ICompositeSound compositeSound)
        {
            synthesizedText = compositeSound.SynthesizedText;

            // When a multi-language project is showing a secondary language, the text and voice
            // for that language replace the primary script. The voice is left null in every other
            // case.
            if (Project.IsMultiLanguageProject && !Project.Languages.IsDisplayingPrimaryLanguage())
            {
                synthesizedText = compositeSound.GetSynthesizedTextForLanguage(Project.Languages.DisplayLanguage);
                voiceForSynthesizedText = compositeSound.GetVoiceForLanguage(Project.Languages.DisplayLanguage);
            }
        }

        await GetTextToSpeechAsync(
            soundShape,
            synthesizedText,
            voiceForSynthesizedText,
            vm => AssignToShape(vm, soundShape)).ConfigureAwait(true);
    }

    /// <summary>
    /// Compares the new script with the one the shape held before, creates the new audio asset,
    /// then rewrites the generation settings and captions. It returns the same shape instance it
    /// was given.
    /// </summary>
    private ITextToSpeechSoundShape AssignToShape(ITextToSpeechViewModel ttsViewModel, ITextToSpeechSoundShape originalShape)
    {
        string? synthesizedTextForOriginalAsset = originalShape.SynthesizedText;
        // The language-specific original text is used only when localization is available, so the
        // comparison is made against the same script the editor started from.
        if (Features.Localization.IsAvailable(false) &&
            Project.IsMultiLanguageProject &&
            !Project.Languages.IsDisplayingPrimaryLanguage() &&
            originalShape is ICompositeSound multiLanguageCompositeSound)
        {
            synthesizedTextForOriginalAsset = multiLanguageCompositeSound.GetSynthesizedTextForLanguage(Project.Languages.DisplayLanguage);
        }

        // An ordinal comparison means any change in case or whitespace counts as a changed script.
        bool scriptChanged = !string.Equals(synthesizedTextForOriginalAsset, ttsViewModel.SynthesizedText, StringComparison.Ordinal);

        IAudioAsset processedAudioAsset = Project.Assets.CreateAudioAsset(
             ttsViewModel.AudioFilePath,
             importSource: AudioImportSource.TextToSpeech,
             createAction: mutableAudioAsset =>
             {
                 // An unchanged script keeps the old asset's display name, for example
                 // "Intro.mp3". A changed script, or a missing old name, derives a name from the
                 // new text with the asset's own extension.
                 mutableAudioAsset.DisplayName = (scriptChanged ? null : originalShape.Asset?.DisplayName) ?? Path.ChangeExtension(AssetNameCalculator.CalculateDisplayNameFromText(ttsViewModel.SynthesizedText), mutableAudioAsset.AssetFileExtension);
                 mutableAudioAsset.WordTimings = ttsViewModel.WordTimings;
             });

        // The shape must point at the new asset before the caption and property steps below read
        // originalShape.Asset.
        originalShape.ChangeAsset(processedAudioAsset);

        if (ttsViewModel.GenerateCaptions)
        {
            // Delete any shape specific closed captions (only implemented for the Sound class).
            if (originalShape is Design.Shapes.Sound sound)
            {
                sound.ClearShapeSpecificClosedCaptionsStorage();
            }
        }

        // Update properties.
        if (Features.Localization.IsAvailable(false))
        {
            // With localization available, the settings live on the new asset's generation data,
            // built from the shape. Without it they are written directly onto the shape.
            TextToSpeechSoundProperties generationOptions = new(originalShape);
            processedAudioAsset.GenerationData = generationOptions;
            generationOptions.SynthesizedText = ttsViewModel.SynthesizedText;
            generationOptions.Voice = ttsViewModel.Voice;
            generationOptions.SourceChecksum = ttsViewModel.SourceChecksum;
        }
        else
        {
            originalShape.SynthesizedText = ttsViewModel.SynthesizedText;
            originalShape.Voice = ttsViewModel.Voice;
            originalShape.SourceChecksum = ttsViewModel.SourceChecksum;
        }

        // common properties
        IAudioAsset wherePropertiesCanChange = UpdateCommonTextToSpeechSoundProperties(ttsViewModel, originalShape, IsNewShape);

        if (ttsViewModel.GenerateCaptions)
        {
            // Set/clear link to closed captions file (based on checkbox state).
            AttachClosedCaptionsToAudioAsset(originalShape.Asset, wherePropertiesCanChange);
        }

        return originalShape;
    }

    /// <summary>
    /// The command is shown and enabled only while it is already visible, the service is available,
    /// the selected sound supports text-to-speech and exactly one shape is selected.
    /// </summary>
    protected override void SetEnabledState()
    {
        Visible = Enabled = Visible && IsServiceAvailable
                            && FormatterContext.Sound is ITextToSpeechSoundShape
                            && FormatterContext.Shapes.Count == 1;
    }
}
