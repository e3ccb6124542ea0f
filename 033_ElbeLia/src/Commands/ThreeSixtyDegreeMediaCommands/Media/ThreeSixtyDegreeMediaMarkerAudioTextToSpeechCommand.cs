/*
 * Generates speech audio from text for the selected marker. It prefills the dialog from earlier
 * generation data or from a language variant. After the dialog it imports the file as a sound
 * asset, optionally creates closed captions, and stamps the asset with the generation inputs. It
 * then either stores the asset as a language variant or replaces the marker's audio. Availability
 * comes from an observable of service toggles, which re-runs OnUpdate on each change.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Zaldaren.Collections;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.ThreeSixtyDegreeMedia.Model;
using Zaldaren.Design.TextToSpeech;
using Zaldaren.Design.TextToSpeech.ViewModel;
using Zaldaren.IO;
using Zaldaren.Resources;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms;
using Autofac;
using ZaldarenProperties = Zaldaren.Resources.Properties.Resources;
using DesignProperties = Zaldaren.Design.Properties.Resources;
using Guid = System.Guid;
using ElbeLia.Commands.ThreeSixtyDegreeMediaCommands.Media;

namespace ElbeLia.Commands.ThreeSixtyDegreeMediaCommands.Media;

public class ThreeSixtyDegreeMediaMarkerAudioTextToSpeechCommand : ThreeSixtyDegreeMediaEditorAsyncCommand
{
    /// <summary>
    /// Holds the latest toggles from the subscription. It is replaced every time a new value
    /// arrives.
    /// </summary>
    IServiceToggles? serviceToggles;

    readonly IDisposable? serviceTogglesSubscription;

    public override string Text => DesignProperties.TextToSpeechDotDotDot;

    public override string ToolTipTitle => DesignProperties.TextToSpeechToolTip;

    bool IsServiceAvailable => serviceToggles!.IsTextToSpeechEnabled;

    protected ThreeSixtyDegreeMediaMarkerAudioTextToSpeechCommand()
    {
        // Each toggle notification stores the value and calls OnUpdate, so Enabled follows
        // text-to-speech availability as it changes. The subscription is released in Dispose.
        serviceTogglesSubscription = ContainerFactoryBase.Container.Resolve<IObservable<IServiceToggles>>()
            .Subscribe(toggles =>
            {
                serviceToggles = toggles;
                OnUpdate();
            });

        Image = StockResources.GetSharedImage(StockImages.AiSpeech);
        Events |= ProjectEvent.HistoryChanged | ProjectEvent.HistoryChanged;
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        // The subscription is released only on an explicit dispose, not on the finalizer path.
        if (disposing)
            serviceTogglesSubscription?.Dispose();
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();

        Visible = true;
        // Both the shared ribbon flag and the text-to-speech toggle must be true for the command
        // to be enabled.
        Enabled = RibbonThreeSixtyDegreeMediaMarkerAudioCommand.AreRibbonCommandsEnabled && IsServiceAvailable;
    }

    protected override async Task OnExecuteAsync(params object[] values)
    {
        string? defaultSynthesizedText = null;
        IVoice? defaultVoice = null;

        // If there is no editor, or no editable audio for the selected marker, the command stops
        // before showing the dialog.
        var selectedMarkerAudio =
            Editor?.GetEditableAudio<IEditableAudio>(Editor?.SelectedMarker);

        if (selectedMarkerAudio is null)
            return;

        var generationData = selectedMarkerAudio.Asset?.GenerationData as ITextToSpeechGenerationData;

        // When the project is multi-language, a non-primary language is displayed, and the first
        // lookup found nothing, the code falls back to the generation data read through
        // IMediaAsset.
        if (Project.IsMultiLanguageProject
            && generationData is null
            && !Project.Languages.IsDisplayingPrimaryLanguage()
            && selectedMarkerAudio.Asset is IMediaAsset mediaAsset
            && mediaAsset.GenerationData is ITextToSpeechGenerationData mediaGenerationData)
        {
            generationData = mediaGenerationData;
        }

        defaultSynthesizedText = generationData?.SynthesizedText;
        defaultVoice = generationData?.Voice;

        // A variant for the display language overrides the defaults. For example, with French
        // displayed and a French variant present, the French text and voice prefill the dialog.
        if (Project.IsMultiLanguageProject
            && selectedMarkerAudio.Asset != null
            && selectedMarkerAudio.Asset.Variants.HasVariantForLanguage(Project.Languages.DisplayLanguage))
        {
            defaultSynthesizedText = selectedMarkerAudio.GetSynthesizedTextForLanguage(Project.Languages.DisplayLanguage);
            defaultVoice = selectedMarkerAudio.GetVoiceForLanguage(Project.Languages.DisplayLanguage);
        }

        // Recorded before the asset is touched and passed to the analytics call at the end.
        var isCreatingNewAudio = selectedMarkerAudio.Asset is null;

        using var viewModel = await RibbonTextToSpeechCommand.GetTextToSpeechViewModelAsync(
            synthesizedText: defaultSynthesizedText, voice: defaultVoice).ConfigureAwait(true);

        // A cancelled dialog returns before anything is imported. The view model is disposed when
        // the method exits.
        if (!viewModel.IsCommitted)
            return;

        using var _ = new WaitCursorWrapper().Show();

        try
        {
            // A blank name leaves the imported asset's default display name. Otherwise the
            // extension is swapped in, so "Hello world" with mp3 becomes "Hello world.mp3".
            var customName = AssetNameCalculator.CalculateDisplayNameFromText(viewModel.SynthesizedText);
            var audioAsset = RibbonSoundFromFileCommand.AddSoundAssets(Project,
                mutableAudioAsset =>
                {
                    if (!string.IsNullOrWhiteSpace(customName))
                        mutableAudioAsset.DisplayName = Path.ChangeExtension(customName, mutableAudioAsset.AssetFileExtension);
                }, new[] { viewModel.AudioFilePath })
                .SingleOrDefault();

            // One file path is passed in, so at most one asset is expected. If none comes back,
            // the finally block still deletes the file.
            if (audioAsset is null)
                return;

            // Stays Guid.Empty when captions are not requested, and that empty value is written to
            // the asset below.
            var closedCaptionsAssetGuid = Guid.Empty;

            if (viewModel.GenerateCaptions)
            {
                var captionAsset = RibbonTextToSpeechCommand.CreateClosedCaptionsAsset(viewModel, audioAsset);
                closedCaptionsAssetGuid = captionAsset.Guid;

                if (Editor?.SelectedMarker is not null)
                {
                    // The marker's caption link is overwritten only for a marker without audio, a
                    // single-language project, or the primary language. For a secondary language
                    // on a marker that already has audio, the caption Guid is kept only on the new
                    // asset.
                    if (!Editor.SelectedMarker.HasAudio
                        || !Project.IsMultiLanguageProject
                        || Project.Languages.IsDisplayingPrimaryLanguage())
                    {
                        Editor.SelectedMarker.AudioClosedCaptionsGuid = captionAsset.Guid;
                    }
                }
            }

            audioAsset.GenerationData = new TextToSpeechSoundProperties((ISound)null)
            {
                SynthesizedText = viewModel.SynthesizedText,
                Voice = viewModel.Voice,
                GenerateCaptions = viewModel.GenerateCaptions,
                ClosedCaptionsAssetGuid = closedCaptionsAssetGuid,
                SourceChecksum = viewModel.SourceChecksum
            };

            if (audioAsset is IMutableMediaAsset mutableMediaAsset)
            {
                mutableMediaAsset.ClosedCaptionsAssetGuid = closedCaptionsAssetGuid;
                mutableMediaAsset.HasClosedCaptions = viewModel.GenerateCaptions;
                mutableMediaAsset.WordTimings = viewModel.WordTimings;
            }

            // For a secondary language on a marker with audio, the new asset is registered as that
            // language's variant of the existing asset and then shown in the panel. In every other
            // case the marker's audio is replaced through UpdateAssetsAsync, which is given the
            // previous asset.
            if (FeatureExtensions.IsAvailable(Features.Localization)
                && Editor?.SelectedMarker is { HasAudio: true }
                && Project.IsMultiLanguageProject
                && !Project.Languages.IsDisplayingPrimaryLanguage())
            {
                Editor.SelectedMarker.AudioAsset.Asset.Variants.SetAssetForLanguage(Project.Languages.DisplayLanguage, audioAsset);
                await Editor.SetMarkerPanelAudioAsync(audioAsset, MediaSelectionSource.TextToSpeech).ConfigureAwait(true);
            }
            else
            {
                await selectedMarkerAudio.UpdateAssetsAsync(audioAsset, selectedMarkerAudio.Asset).ConfigureAwait(true);
            }

            if (Editor?.SelectedMarker is not null)
                RibbonTextToSpeechCommand.LogTextToSpeechAnalytics(viewModel, Editor.SelectedMarker.Guid, isCreatingNewAudio);
        }
        finally
        {
            // The generated temporary file is deleted on every path, including the early return
            // and any exception.
            FileHelper.TryDelete(viewModel.AudioFilePath);
        }
    }
}
