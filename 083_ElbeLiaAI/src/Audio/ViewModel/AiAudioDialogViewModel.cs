using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Zaldaren;
using Zaldaren.Design;
using Zaldaren.Design.Ai;
using Zaldaren.Design.Ai.Audio;
using Zaldaren.Utility;
using ElbeLia.Ai;
using ElbeLia.AI.Audio.Analytics;
using ElbeLia.AI.Audio.Models;
using ElbeLia.AI.Audio.Voices;
using Zaldaren.ThreeSixty.Model;
using JoinableTaskFactory = Microsoft.VisualStudio.Threading.JoinableTaskFactory;
using AiAudioResult = ElbeLia.Ai.Audio.AiAudioResult;
using AiAudioService = ElbeLia.Ai.Audio.ViewModel.AiAudioService;
using AiAudioServiceType = ElbeLia.Ai.Audio.AiAudioServiceType;
using AiAudioSfxViewModel = ElbeLia.Ai.Audio.ViewModel.AiAudioSfxViewModel;
using AiAudioTtsViewModel = ElbeLia.Ai.Audio.ViewModel.AiAudioTtsViewModel;

namespace ElbeLia.AI.Audio.ViewModel;

/// <summary>
/// The AI audio dialog: its services (text to speech, sound effects) as tabs, the one selected,
/// and the audio a service hands back for insertion.
/// </summary>
internal sealed class AiAudioDialogViewModel : NotifyPropertyChangedSource
{
    private readonly IAiAudioAnalyticsReporter analyticsReporter;
    private AiAudioService selectedService;
    private AiAudioResult result = AiAudioResult.Empty;

    public AiAudioDialogViewModel(IAiVoicesProvider voicesProvider, IAiAudioAnalyticsReporter analyticsReporter, ITtsModels ttsModels,
        IInProductContent inProductContent, IAiConnect aiConnect, AiAnalyticsHelper analyticsHelper, JoinableTaskFactory jtf,
        AiAudioDialogLaunchOptions options)
    {
        this.analyticsReporter = analyticsReporter;
        analyticsReporter.Reset();

        // Edit opens on what the selected sound was generated from.
        var generationData = options.DialogLaunchMode == AiAudioDialogLaunchMode.Edit ? GetSelectedSoundGenerationData() : null;
        var initialService = options.InitialServiceType == Zaldaren.Design.Ai.Audio.AiAudioServiceType.SoundEffects
            ? AiAudioServiceType.SoundEffects
            : AiAudioServiceType.TextToSpeech;

        var tts = new AiAudioTtsViewModel(this, voicesProvider, generationData, options.InitialText, aiConnect,
            options.GenerateOnLaunch && initialService == AiAudioServiceType.TextToSpeech, analyticsReporter, analyticsHelper, ttsModels, jtf);
        var sfx = new AiAudioSfxViewModel(this, generationData, aiConnect,
            options.GenerateOnLaunch && initialService == AiAudioServiceType.SoundEffects, analyticsReporter, analyticsHelper);
        if (options.GenerateCaptions is { } generateCaptions)
        {
            tts.GenerateClosedCaptions = generateCaptions;
            sfx.GenerateClosedCaptions = generateCaptions;
        }

        Services = [tts, sfx];
        SelectService(initialService);

        // The voice list fills when the voices (re)load.
        voicesProvider.EnsureVoicesLoadedAsync(CancellationToken.None, force: true).Forget();
    }

    /// <summary>
    /// Raised when a service has handed back audio to insert: the dialog closes with it.
    /// </summary>
    public event EventHandler InsertRequested;

    public IReadOnlyList<AiAudioService> Services { get; }

    public AiAudioService SelectedService
    {
        get => selectedService;
        set
        {
            if (value is null || ReferenceEquals(value, selectedService))
            {
                return;
            }

            foreach (var service in Services)
            {
                service.IsSelected = ReferenceEquals(service, value);
            }

            selectedService = value;
            selectedService.SetSession();
            NotifyPropertyChanged(nameof(SelectedService));
        }
    }

    internal void SelectService(AiAudioServiceType serviceType) =>
        SelectedService = Services.FirstOrDefault(s => s.ServiceType == serviceType) ?? SelectedService;

    internal void HandleInsert(AiAudioResult audioResult)
    {
        result = audioResult;
        InsertRequested?.Invoke(this, EventArgs.Empty);
    }

    internal IAiAudioResult GetResult() => result;

    internal void TrackInsertEvent() =>
        selectedService?.TrackInsertionAnalytics("AI Content Inserted", new Dictionary<string, object>());

    internal void TrackAbandonEvents()
    {
        foreach (var service in Services.OfType<GenerableAiAudioService>())
        {
            service.TrackAbandon();
        }

        selectedService?.TrackPromptSummaryAnalytics("AI Task Closed", new Dictionary<string, object>());
    }

    private static IAiGenerationData GetSelectedSoundGenerationData()
    {
        var shape = ProjectProvider.CurrentSlideBase?.SelectedShapes.FirstOrDefault();
        return shape is null
            ? null
            : ProjectFile.Current?.Project?.Assets.FirstOrDefault(a => a.Consumers.Contains(shape))?.GenerationData as IAiGenerationData;
    }
}
