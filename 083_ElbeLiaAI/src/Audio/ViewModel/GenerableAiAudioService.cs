/*
 * Base view model for AI audio services that produce audio on demand: it wires the reset,
 * generate, stop, retry and insert commands, keeps the generated audios and the current selection,
 * and sends analytics for each step. Derived classes supply the generation itself, the default and
 * restored settings, and the request analytics. Generate and retry share one cancellation source
 * field, and each run ends by clearing shared state only if that field still holds the run's own
 * source. Insert turns the selected audio into a result and passes it to the parent dialog.
 */
using AiAudioGenerationAnalyticsHelper = ElbeLia.AI.Audio.Analytics.AiAudioGenerationAnalyticsHelper;
using AiAudioServiceType = ElbeLia.Ai.Audio.AiAudioServiceType;
using ElbeLia.Ai;
using ElbeLia.Ai.Audio;
using ElbeLia.Ai.Audio.ViewModel;
using Zaldaren;
using Zaldaren.Collections.ObjectModel;
using Zaldaren.Design.Ai.Audio;
using Zaldaren.Design.Ai;
using Zaldaren.Design.WordTimings;
using Zaldaren.Enums;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Audio.Analytics;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Utility;
using Zaldaren.Wpf;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Data;
using System.Windows.Input;
using ElbeLia.AI.Properties;
using Instances = Zaldaren.Instances;

namespace ElbeLia.AI.Audio.ViewModel;

internal abstract class GenerableAiAudioService : AiAudioService
{
    protected readonly IAiConnect aiConnect;
    private bool isGenerating;
    /// <summary>
    /// Shared by OnGenerateAsync and RetryAsync; each run stores its own source here and later
    /// compares by reference to tell whether it is still the latest run. After the latest run
    /// completes it is null.
    /// </summary>
    protected CancellationTokenSource cancellationTokenSource;
    /// <summary>
    /// Counts runs started through OnGenerateAsync and is sent with every analytics event;
    /// RetryAsync does not increment it.
    /// </summary>
    protected int generateAttempt;
    private GenerableAudio selectedAudio;

    protected GenerableAiAudioService(AiAudioDialogViewModel parent, IAiConnect aiConnect,
                                      IAiAudioAnalyticsReporter analyticsReporter, AiAnalyticsHelper analyticsHelper) :
        base(parent, analyticsReporter, analyticsHelper)
    {
        this.aiConnect = aiConnect;

        ResetSettingsCommand = new Command(ResetSettings);
        GenerateCommand = new AsyncCommand(OnGenerateAsync);
        StopGeneratingCommand = new Command(OnStopGenerating);
        RetryCommand = new AsyncCommand(RetryAsync);
        InsertCommand = new Command(Insert);

        // Runs the abstract ResetSettings from the base constructor, so a derived override runs
        // before the derived constructor body and must not depend on state that body sets.
        ResetSettingsCommand.Execute(null);

        // Items added to the collection get a CanPlay listener, so the insert button refreshes
        // when the selected audio becomes playable without being reselected.
        GeneratedAudios.CollectionChanged += (_, args) =>
        {
            NotifyPropertyChanged(nameof(HasGeneratedAudio));

            // Removals and resets carry no new items, so only HasGeneratedAudio needs refreshing
            // for them.
            if (args.NewItems is null) { return; }

            foreach (var generableAudio in args.NewItems.OfType<GenerableAudio>())
            {
                generableAudio.PropertyChanged += (_, propertyChangedEventArgs) =>
                {
                    if (propertyChangedEventArgs.PropertyName == nameof(GenerableAudio.CanPlay))
                    {
                        NotifyPropertyChanged(nameof(InsertButtonEnabled));
                    }
                };
            }
        };

        // The view wraps the same collection, so items added to GeneratedAudios appear in the
        // bound list without extra work.
        GeneratedAudiosView = new ListCollectionView(GeneratedAudios);
    }

    public abstract string PlaceholderText { get; }
    public abstract string GenerateButtonText { get; }
    public string StopGeneratingButtonText => Resources.AiAudioStopGenerating;
    public bool IsGenerating
    {
        get => isGenerating;
        set
        {
            // Raises change notifications for the properties that are read alongside this flag, so
            // bound buttons and the sparkle indicator update together.
            isGenerating = value;
            NotifyPropertyChanged(nameof(IsGenerating));
            NotifyPropertyChanged(nameof(ShowSparkles));
            NotifyPropertyChanged(nameof(CanGenerate));
            NotifyPropertyChanged(nameof(GenerateButtonText));
        }
    }

    public abstract bool CanGenerate { get; }

    public override bool ShowSparkles => IsGenerating;

    public ObservableCollection<GenerableAudio> GeneratedAudios { get; } = new();

    public GenerableAudio SelectedAudio
    {
        get => selectedAudio;
        set
        {
            selectedAudio = value;
            NotifyPropertyChanged(nameof(SelectedAudio));
            NotifyPropertyChanged(nameof(InsertButtonEnabled));
        }
    }

    public bool HasGeneratedAudio => GeneratedAudios.Count > 0;

    public ListCollectionView GeneratedAudiosView { get; }

    public string InsertButtonText => UpdatingAudio ? Resources.AiAudioUpdateButtonText : Resources.AiAudioInsertButtonText;

    /// <summary>
    /// False both when nothing is selected and when the selected audio cannot play yet.
    /// </summary>
    public bool InsertButtonEnabled => SelectedAudio is { CanPlay: true };
    public bool UpdatingAudio { get; private set; }

    public ICommand ResetSettingsCommand { get; }
    public ICommand GenerateCommand { get; }
    public ICommand StopGeneratingCommand { get; }

    public ICommand RetryCommand { get; }

    public ICommand InsertCommand { get; }

    /// <summary>
    /// Resets the settings to default.
    /// </summary>
    protected abstract void ResetSettings();

    /// <summary>
    /// Generates new audio.
    /// </summary>
    protected abstract Task<IEnumerable<GenerableAudio>> GenerateAsync(CancellationToken cancellationToken);

    /// <summary>
    /// Called when the generation is stopped.
    /// </summary>
    protected abstract void StoppedGenerating();

    /// <summary>
    /// Starts from the reporter's prompt summary and adds one saved item with the media library as
    /// its target.
    /// </summary>
    protected IDictionary<string, object> GetMediaLibrarySavedAnalytics() =>
        analyticsReporter.GetPromptSummaryAnalytics()
                         .SetItem("saved_count", 1)
                         .SetItem("saved_to", "media_library");

    /// <summary>
    /// Called when generating audio.
    /// </summary>
    protected async Task OnGenerateAsync()
    {
        // Returns silently instead of throwing, so the command can fire even while generation is
        // blocked.
        if (!this.CanGenerate)
        {
            return;
        }

        this.IsGenerating = true;
        // Kept in a local so that completion can check whether a stop followed by a new generate
        // has replaced the field; in that case this run leaves IsGenerating to the newer run.
        var runTokenSource = new CancellationTokenSource();
        this.cancellationTokenSource = runTokenSource;
        // Incremented before TrackRequest, so the first run reports attempt 1.
        this.generateAttempt++;

        this.TrackRequest();

        // ConfigureAwait(true) resumes on the captured context, so the property notifications that
        // follow are raised there.
        var generated = await this.GenerateAsync(this.cancellationTokenSource.Token).ConfigureAwait(true);

        // Reports how many returned items are flagged as errors, for example 1 of 4.
        this.TrackFinish(generated.Count(a => a.IsError));

        // Each run disposes only the source it created, whether or not a newer run has replaced
        // it.
        runTokenSource.Dispose();
        if (ReferenceEquals(this.cancellationTokenSource, runTokenSource))
        {
            this.cancellationTokenSource = null;

            this.IsGenerating = false;
        }
    }

    private void OnStopGenerating()
    {
        // Cancel only signals the token; IsGenerating is cleared at once so the dialog reacts, and
        // OnGenerateAsync later disposes the source and, unless a newer run started, sets it false again.
        this.cancellationTokenSource?.Cancel();
        this.IsGenerating = false;
        this.TrackCancel();
        this.StoppedGenerating();
    }

    private async Task RetryAsync()
    {
        // A retry never starts while any generate or retry is active, and it does not count as a
        // new attempt.
        if (selectedAudio is null || IsGenerating)
        {
            return;
        }

        IsGenerating = true;
        var retryTokenSource = new CancellationTokenSource();
        cancellationTokenSource = retryTokenSource;

        // The item is captured because SelectedAudio can change while the await is pending.
        var audioRetrying = selectedAudio;
        await audioRetrying.GenerateAsync(cancellationTokenSource.Token).ConfigureAwait(true);

        // in case the user switched to another selected audio while the retry was running
        if (ReferenceEquals(selectedAudio, audioRetrying))
        {
            AiAudioPlayer.Instance.Load(selectedAudio, true);
        }

        // Follows the same ownership rule as OnGenerateAsync: dispose the own source, and clear
        // shared state only if it is still current.
        retryTokenSource.Dispose();
        if (ReferenceEquals(cancellationTokenSource, retryTokenSource))
        {
            cancellationTokenSource = null;
            IsGenerating = false;
        }
    }

    private void Insert()
    {
        if (selectedAudio is null) { return; }

        TrackSelection();

        // Only the text-to-speech and sound-effects service types can be inserted; any other type
        // throws InvalidOperationException.
        var soundType = ServiceType switch
        {
            AiAudioServiceType.TextToSpeech => AiSoundType.TextToSpeech,
            AiAudioServiceType.SoundEffects => AiSoundType.SoundEffects,
            _ => throw new InvalidOperationException()
        };

        // The `as` cast passes null when GenerationData does not implement IAiGenerationData.
        var result = new ElbeLia.Ai.Audio.AiAudioResult(SelectedAudio.File, SelectedAudio.AssetDisplayName, soundType, SelectedAudio.GenerationData as IAiGenerationData,
                                       SelectedAudio.CaptionsFile, Guid.Empty, SelectedAudio.WordTimings);

        parent.HandleInsert(result);
    }

    internal abstract void RestoreSettings(GenerableAudio audio);

    /// <summary>
    /// Fills the analytics properties of a generation request.
    /// </summary>
    protected abstract void FillRequestProperties(Dictionary<string, object> properties);
    /// <summary>
    /// Builds a new dictionary on each call, so callers can add or overwrite keys without affecting
    /// other events.
    /// </summary>
    internal Dictionary<string, object> GetCommonAnalyticsProperties() => new()
    {
        { "ai-audio-generation-session-id", sessionId.ToString() },
        { "ai-audio-generation-generate-attempt", generateAttempt }
    };

    internal void TrackAbandon()
    {
        // An empty session id means nothing was tracked, so no abandon event is sent.
        if (sessionId == Guid.Empty) { return; }

        // Analytics are only for text to speech and sound effects
        if (ServiceType is not (AiAudioServiceType.TextToSpeech or AiAudioServiceType.SoundEffects)) { return; }

        var properties = GetCommonAnalyticsProperties();
        Instances.Analytics.Track("ai-audio-generation-abandon", properties);
    }

    internal override void TrackInsertionAnalytics(string eventName, IDictionary<string, object> properties)
    {
        // Adds the reporter's insertion analytics to the caller's properties before forwarding
        // them to prompt-summary tracking.
        var snapshot = properties.Merge(analyticsReporter.GetInsertionAnalytics());
        this.TrackPromptSummaryAnalytics(eventName, snapshot);
    }

    private void TrackRequest()
    {
        var properties = GetCommonAnalyticsProperties();
        // The derived class fills its properties after the common ones, so it can add keys or
        // replace existing ones.
        FillRequestProperties(properties);
        AiAudioGenerationAnalyticsHelper.TrackGenerationRequest("Dialog", ServiceType.ToString(), properties);
    }

    private void TrackFinish(int numFailed)
    {
        var properties = GetCommonAnalyticsProperties();
        AiAudioGenerationAnalyticsHelper.TrackGenerationFinish("Dialog", ServiceType.ToString(),
                                                               numFailed, properties);
    }

    private void TrackSelection()
    {
        var properties = GetCommonAnalyticsProperties();
        // Replaces the current counter with the attempt that produced the selected audio; for
        // example, with the counter at 3 and an audio from attempt 1, the event reports 1.
        properties["ai-audio-generation-generate-attempt"] = selectedAudio.GenerateAttempt;
        selectedAudio.FillSelectionProperties(properties);
        Instances.Analytics.Track("ai-audio-generation-selection", properties);
    }

    private void TrackCancel()
    {
        var properties = GetCommonAnalyticsProperties();

        // The cancel event carries only the session id and the current attempt count.
        Instances.Analytics.Track("ai-audio-generation-cancel", properties);
    }

    public abstract InProductContentId InProductContentId { get; }
}
