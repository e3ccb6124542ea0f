using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using Autofac;
using Zaldaren.Configuration;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.TextToSpeech;
using Zaldaren.Design.TextToSpeech.View;
using Zaldaren.Design.TextToSpeech.ViewModel;
using Zaldaren.Doubles.IO;
using Zaldaren.IO;
using Zaldaren.Model;
using Zaldaren.Resources;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Forms;
using Microsoft.VisualStudio.Threading;
using Serilog;

namespace Zaldaren.Design.Commands;

/// <summary>
/// Ribbon "Text to Speech" command: shows the text-to-speech dialog and inserts the synthesized
/// narration on the current slide as a new text-to-speech sound. Subclasses (edit, marker audio)
/// reuse the dialog flow and decide through <see cref="CreateShape"/> where the audio goes.
/// </summary>
public class RibbonTextToSpeechCommand : AsyncBaseCommand
{
    public const string TextToSpeechSavedEventName = "Text To Speech Audio Saved";

    private IServiceToggles? serviceToggles;

    private readonly IDisposable? serviceTogglesSubscription;

    /// <summary>
    /// The view model of the dialog that is being applied, read by the caption helpers while
    /// <see cref="GetTextToSpeechAsync"/> runs.
    /// </summary>
    private ITextToSpeechViewModel? currentViewModel;

    public override string Text => Design.Properties.Resources.TextToSpeechDotDotDot;

    public override string ToolTipTitle => Design.Properties.Resources.TextToSpeechToolTip;

    /// <summary>
    /// True when the command inserts a new shape; the edit command reuses the selected one.
    /// </summary>
    protected virtual bool IsNewShape => true;

    /// <summary>
    /// Text-to-speech needs the service to be switched on for the signed-in account.
    /// </summary>
    protected bool IsServiceAvailable => serviceToggles?.IsTextToSpeechEnabled ?? false;

    protected RibbonTextToSpeechCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.TextToSpeech32x32);
        Events = ProjectEvent.ViewChanged | ProjectEvent.CurrentProjectChanged | ProjectEvent.CurrentSlideChanged;

        // Each toggle change stores the new value and reruns OnUpdate, so the enabled state
        // follows the service availability.
        serviceTogglesSubscription = ContainerFactoryBase.Container
            .Resolve<IObservable<IServiceToggles>>()
            .Subscribe(toggles =>
            {
                serviceToggles = toggles;
                OnUpdate();
            });
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        if (disposing)
            serviceTogglesSubscription?.Dispose();
    }

    protected override void OnUpdate()
    {
        Visible = true;
        Enabled = EditingSlide;
        SetEnabledState();
    }

    /// <summary>
    /// Enabled only while a slide is edited and the service is available.
    /// </summary>
    protected virtual void SetEnabledState()
    {
        Enabled = Enabled && IsServiceAvailable;
    }

    protected override async Task OnExecuteAsync(params object[] values)
    {
        ITextToSpeechSoundShape? shape = await CreateTextToSpeechSoundShapeAsync().ConfigureAwait(true);

        // The editing context is refreshed only when a sound was inserted and the slide view shows.
        if (shape != null && SlideView != null && SlideView.Visible && SlideView.ParentForm is MainFormBase formBase)
            formBase.UpdateEditingContext(true);
    }

    /// <summary>
    /// Shows the dialog with empty text and inserts the result as a new sound on the current slide.
    /// Returns null when the dialog is cancelled.
    /// </summary>
    public Task<ITextToSpeechSoundShape?> CreateTextToSpeechSoundShapeAsync()
        => GetTextToSpeechAsync(null, null, null, CreateShape);

    /// <summary>
    /// Opens the dialog prefilled from the given shape, text and voice; once committed, hands the
    /// view model to <paramref name="createShape"/> in one undo step and returns its result. The
    /// synthesized audio file is temporary and deleted afterwards.
    /// </summary>
    protected async Task<ITextToSpeechSoundShape?> GetTextToSpeechAsync(
        ITextToSpeechSoundShape? shape,
        string? synthesizedText,
        IVoice? voice,
        Func<ITextToSpeechViewModel, ITextToSpeechSoundShape?> createShape)
    {
        bool hasCaptions = (shape as IClosedCaptionedAudio)?.ClosedCaptionsAsset != null;

        using ITextToSpeechViewModel viewModel = await GetTextToSpeechViewModelAsync(
            synthesizedText ?? shape?.SynthesizedText,
            voice ?? shape?.Voice,
            shape?.GenerateCaptions ?? false,
            hasCaptions,
            shape?.SourceChecksum).ConfigureAwait(true);

        // Cancelling the dialog leaves everything untouched.
        if (!viewModel.IsCommitted)
            return null;

        currentViewModel = viewModel;
        try
        {
            ITextToSpeechSoundShape? result;
            using (new WaitCursor())
            using (IUndoGroup undoGroup = UndoManager.BeginUndoGrouping(Design.Properties.Resources.TextToSpeech))
            {
                // An edited shape is recorded before its asset changes, so one undo restores it.
                if (shape != null)
                    undoGroup.Add(shape);

                result = createShape(viewModel);
            }

            LogTextToSpeechAnalytics(viewModel, (result ?? shape)?.Guid ?? Guid.Empty, IsNewShape);
            return result;
        }
        finally
        {
            currentViewModel = null;
            FileHelper.TryDelete(viewModel.AudioFilePath);
        }
    }

    /// <summary>
    /// Adds the synthesized audio to the current slide as a new text-to-speech sound, in one undo
    /// step. Returns null without a current slide.
    /// </summary>
    protected virtual ITextToSpeechSoundShape? CreateShape(ITextToSpeechViewModel ttsViewModel)
    {
        ISlideBase? slide = ProjectProvider.CurrentSlideBase;
        if (slide == null)
            return null;

        using (IUndoGroup group = UndoManager.BeginUndoGrouping(Design.Properties.Resources.InsertSound))
        {
            group.Add(ProjectProvider.CurrentSlide);

            ICompositeSound shape = ContainerFactoryBase.Container.Resolve<ICompositeSound>();
            ShapeFactory.Initialize(shape, s => s.Initialize(ttsViewModel.SynthesizedText, ttsViewModel.Voice, slide,
                ttsViewModel.AudioFilePath, ttsViewModel.WordTimings));
            Command.GetCommand<RibbonSoundFromFileCommand>().AddSoundToSlide(shape, (IAudioAsset)shape.Asset, slide);

            shape.SourceChecksum = ttsViewModel.SourceChecksum;
            IAudioAsset wherePropertiesCanChange = UpdateCommonTextToSpeechSoundProperties(ttsViewModel, shape, true);

            if (ttsViewModel.GenerateCaptions)
                AttachClosedCaptionsToAudioAsset(shape.Asset, wherePropertiesCanChange);

            return shape;
        }
    }

    /// <summary>
    /// Writes what every text-to-speech sound shares (the captions choice) on the shape, and
    /// returns the audio asset that holds the per-asset properties. A new shape takes the shape's
    /// asset; an edited one takes the asset it was just given.
    /// </summary>
    protected static IAudioAsset UpdateCommonTextToSpeechSoundProperties(ITextToSpeechViewModel ttsViewModel, ITextToSpeechSoundShape shape, bool isNewShape)
    {
        shape.GenerateCaptions = ttsViewModel.GenerateCaptions;

        var audioAsset = (IAudioAsset)shape.Asset;
        if (audioAsset is IMutableMediaAsset mutableMediaAsset)
        {
            // A new sound has no captions of its own yet; an edited one keeps its captions until
            // new ones are attached.
            if (isNewShape && !ttsViewModel.GenerateCaptions)
                mutableMediaAsset.HasClosedCaptions = false;
            mutableMediaAsset.WordTimings = ttsViewModel.WordTimings;
        }

        return audioAsset;
    }

    /// <summary>
    /// Links the captions file of the dialog being applied to the audio asset: a new captions
    /// asset is made from it and set on <paramref name="wherePropertiesCanChange"/> and on the
    /// generation data; without a captions file the link is cleared.
    /// </summary>
    protected void AttachClosedCaptionsToAudioAsset(IAsset audioAsset, IAudioAsset wherePropertiesCanChange)
    {
        if (currentViewModel == null)
            return;

        IAsset? captionsAsset = CreateClosedCaptionsAsset(currentViewModel, audioAsset as IAudioAsset);

        if (wherePropertiesCanChange is IMutableMediaAsset mutableMediaAsset)
        {
            mutableMediaAsset.ClosedCaptionsAsset = captionsAsset;
            mutableMediaAsset.ClosedCaptionsAssetGuid = captionsAsset?.Guid ?? Guid.Empty;
            mutableMediaAsset.HasClosedCaptions = captionsAsset != null;
        }

        if (wherePropertiesCanChange.GenerationData is TextToSpeechSoundProperties generationData)
        {
            generationData.GenerateCaptions = captionsAsset != null;
            generationData.ClosedCaptionsAssetGuid = captionsAsset?.Guid ?? Guid.Empty;
        }
    }

    /// <summary>
    /// Creates the text-to-speech view model, shows the dialog modally over the main window and
    /// returns the model; IsCommitted tells whether the author inserted the narration.
    /// </summary>
    public static Task<ITextToSpeechViewModel> GetTextToSpeechViewModelAsync(
        string? synthesizedText = null,
        IVoice? voice = null,
        bool generateCaptions = false,
        bool hasCaptions = false,
        string? sourceChecksum = null)
    {
        ITextToSpeech textToSpeech = ContainerFactoryBase.Container.Resolve<ITextToSpeech>();

        var localesAndVoicesProvider = new LocalesAndVoicesProvider(
            textToSpeech,
            new VoicesSorter(),
            new VoicesFilter(),
            new MessageBoxWrapper(),
            ContainerFactoryBase.Container.Resolve<ILogger>().ForContext<LocalesAndVoicesProvider>(),
            ContainerFactoryBase.Container.Resolve<JoinableTaskFactory>());

        var viewModel = new TextToSpeechViewModel(
            synthesizedText ?? string.Empty,
            voice,
            generateCaptions,
            hasCaptions,
            new VoicePreviewer(textToSpeech, Zaldaren.Audio.Factory.CreateAudioPlayer(), new FileSystemWrapper()),
            ProjectProvider.CurrentSlide,
            localesAndVoicesProvider,
            sourceChecksum);

        using (var dialog = new TextToSpeechDialog(viewModel, textToSpeech))
        {
            dialog.ShowDialog(MainFormBase);
        }

        return Task.FromResult<ITextToSpeechViewModel>(viewModel);
    }

    /// <summary>
    /// Makes a captions asset from the dialog's captions file, named after the audio asset.
    /// Returns null when no captions file was written.
    /// </summary>
    public static IAsset? CreateClosedCaptionsAsset(ITextToSpeechViewModel ttsViewModel, IAudioAsset? audioAsset)
    {
        string? captionsFilePath = ttsViewModel.CaptionsFilePath;
        if (string.IsNullOrEmpty(captionsFilePath) || !File.Exists(captionsFilePath))
            return null;

        var closedCaptionsFileService = new ClosedCaptionsFileService(ProjectProvider.Current, new PathWrapper(), new FileSystemWrapper());
        IAsset captionsAsset = closedCaptionsFileService.CreateClosedCaptionsAsset(captionsFilePath);
        if (captionsAsset is IMutableAsset mutableCaptionsAsset && audioAsset != null)
        {
            mutableCaptionsAsset.CalculateDisplayName(audioAsset.DisplayName);
            mutableCaptionsAsset.OriginalFilename = mutableCaptionsAsset.DisplayName;
        }

        return captionsAsset;
    }

    /// <summary>
    /// One analytics event each time synthesized narration is saved: where it went, whether it is
    /// new, the voice and the length of the script.
    /// </summary>
    public static void LogTextToSpeechAnalytics(ITextToSpeechViewModel ttsViewModel, Guid targetId, bool isCreatingNewAudio)
    {
        ContainerFactoryBase.Container?.ResolveOptional<IStandardAnalytics>()?.Track(TextToSpeechSavedEventName, new Dictionary<string, object>
        {
            ["target_id"] = targetId.ToString(),
            ["is_new_audio"] = isCreatingNewAudio,
            ["voice_name"] = ttsViewModel.Voice?.Name ?? string.Empty,
            ["engine"] = ttsViewModel.Voice?.RunningEngine ?? string.Empty,
            ["language_code"] = ttsViewModel.Voice?.LanguageCode ?? string.Empty,
            ["text_length"] = ttsViewModel.SynthesizedText?.Length ?? 0,
            ["generate_captions"] = ttsViewModel.GenerateCaptions,
        });
    }
}
