/*
 * Drives the sound-effect tab: it holds the prompt and generation settings, generates batches of
 * candidate sound effects and shows the results grouped by request in a sorted view. Settings come
 * from the generation data passed at construction, from ResetSettings defaults, or from
 * RestoreSettings when an earlier result is reused. Each GenerateAsync call collapses earlier
 * groups, creates a new group and four AiSoundEffect attempts, adds them to GeneratedAudios,
 * awaits them together and then selects the first. Prompt, response, cancellation and
 * media-library save events are reported through the inherited analytics helpers.
 */
using InProductContentId = Zaldaren.InProductContentId;
using Zaldaren.Configuration;
using Zaldaren.Design.Ai;
using Zaldaren.Design.Ai.Audio;
using ElbeLia.AI.Analytics;
using ElbeLia.Ai.AiAnalytics;
using ElbeLia.AI.Properties;
using ElbeLia.AI.Utils;
using Zaldaren.Utility;
using Zaldaren.Wpf;
using Zaldaren.Wpf.Icons;
using ElbeLia.AI.Audio.Analytics;
using ElbeLia.AI.Audio.ViewModel;
using IAiConnect = Zaldaren.ThreeSixty.Model.IAiConnect;
using AiAudioSfxGenerationData = Zaldaren.Design.Ai.Audio.AiAudioSfxGenerationData;
using Microsoft.VisualStudio.Threading;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Data;

namespace ElbeLia.Ai.Audio.ViewModel;

internal class AiAudioSfxViewModel : GenerableAiAudioService
{
    private const string AnalyticsPromptType = "sount_effect";
    private const string AnalyticsResponseType = "generation";
    private const string AnalyticsTaskType = "audio:generate";
    private const string InteractionSetTaskType = "sound_effect:generate";

    /// <summary>
    /// Number of candidates per request; it is also the count StoppedGenerating removes and the
    /// count reported in response analytics.
    /// </summary>
    private const int AttemptsAllowed = 4;

    private string prompt;
    private bool autoDuration;
    private double duration;
    private double promptInfluence;
    private bool generateClosedCaptions = true;

    /// <summary>
    /// stores the different Ai generation groups that were created
    /// </summary>
    private readonly List<AiAudioGenerationGroup> generationGroups = new();

    public AiAudioSfxViewModel(AiAudioDialogViewModel parent, IAiGenerationData generationData, 
        IAiConnect aiConnect, bool generateOnLaunch, IAiAudioAnalyticsReporter analyticsReporter, AiAnalyticsHelper analyticsHelper) : base(parent, aiConnect, analyticsReporter, analyticsHelper)
    {
        // Groups items by their Group property so each request's attempts appear together; the
        // null check covers views whose GroupDescriptions is null.
        GeneratedAudiosView.GroupDescriptions?.Add(new PropertyGroupDescription("Group"));

        // The newest request group comes first, then the attempts within a group in ascending
        // Number order, 1 to 4.
        GeneratedAudiosView.SortDescriptions.Add(new SortDescription("Group.RequestedTime", ListSortDirection.Descending));
        GeneratedAudiosView.SortDescriptions.Add(new SortDescription("Number", ListSortDirection.Ascending));

        // Other generation data types are ignored, which leaves the fields at their defaults, with
        // closed captions on.
        if (generationData is AiAudioSfxGenerationData sfxGenerationData)
        {
            Prompt = sfxGenerationData.Prompt;
            AutoDuration = sfxGenerationData.AutoDuration;
            Duration = sfxGenerationData.Duration;
            PromptInfluence = sfxGenerationData.PromptInfluence;
            GenerateClosedCaptions = sfxGenerationData.GenerateClosedCaptions;
        }

        if (generateOnLaunch)
        {
            // The constructor can't await, so generation is started without waiting, after the
            // settings above are applied.
            OnGenerateAsync().Forget();
        }
    }

    public override AiAudioServiceType ServiceType => AiAudioServiceType.SoundEffects;

    public override string Header => Resources.AiAudioSoundEffectsHeader;

    public override IconType Icon => IconType.TextToSoundEffects;

    public override bool IsTab => true;

    public override bool HideFooter => false;

    public override AiAudioServiceType? BackToServiceType => null;

    public override string BackButtonText => string.Empty;

    public override bool ShowAddedVoices => false;

    public override InProductContentId InProductContentId => InProductContentId.AiAssistant;

    public override string PlaceholderText => Resources.AiSfxPlaceholderText;

    public override string GenerateButtonText => IsGenerating ? Resources.AiSfxGeneratingButtonText : Resources.AiSfxGenerateButtonText;

    /// <summary>
    /// A null, empty or whitespace-only prompt disables generation; the Prompt setter raises
    /// CanGenerate so bindings re-evaluate it.
    /// </summary>
    public override bool CanGenerate => !string.IsNullOrWhiteSpace(Prompt) && !IsGenerating;

    public override InteractionSetData InteractionSetData => new()
    {
        Id = analyticsReporter.InteractionSetId,
        WorkflowKey = null,
        TaskType = InteractionSetTaskType,
        ResourceType = InteractionSetResourceType,
        HasSourceContent = InteractionSetHasSourceContent
    };

    public bool ShowDisclaimer => !Instances.CultureSetting.IsEnglish;

    public string Prompt
    {
        get => prompt;
        set
        {
            prompt = value;
            NotifyPropertyChanged(nameof(Prompt));
            NotifyPropertyChanged(nameof(CanGenerate));
        }
    }

    public bool AutoDuration
    {
        get => autoDuration;
        set
        {
            autoDuration = value;
            NotifyPropertyChanged(nameof(AutoDuration));
        }
    }

    public double Duration
    {
        get => duration;
        set
        {
            duration = value;
            NotifyPropertyChanged(nameof(Duration));
            // DurationUnits is derived from Duration, so it must be raised as well or its label
            // stays stale.
            NotifyPropertyChanged(nameof(DurationUnits));
        }
    }

    public double PromptInfluence
    {
        get => promptInfluence;
        set
        {
            promptInfluence = value;
            NotifyPropertyChanged(nameof(PromptInfluence));
        }
    }

    public bool GenerateClosedCaptions
    {
        get => generateClosedCaptions;
        set
        {
            generateClosedCaptions = value;
            NotifyPropertyChanged(nameof(GenerateClosedCaptions));
        }
    }

    public string DurationUnits => LabelHelper.GetSecondsLabel(Duration);

    protected override void ResetSettings()
    {
        AutoDuration = true;
        Duration = 2;
        PromptInfluence = 0.3;
        GenerateClosedCaptions = true;
    }

    protected override async Task<IEnumerable<GenerableAudio>> GenerateAsync(CancellationToken cancellationToken)
    {
        // Collapses every earlier group so only the new request's group shows as expanded.
        foreach (var group in generationGroups)
        {
            group.IsExpanded = false;
        }

        // The group's display text is the prompt exactly as typed.
        var generationGroup = new AiAudioGenerationGroup(Guid.NewGuid().ToString(), prompt, generateClosedCaptions);
        generationGroups.Add(generationGroup);

        // The current settings are captured once and shared by all attempts of this request.
        var generationData = new AiAudioSfxGenerationData(prompt, autoDuration, duration, promptInfluence, generateClosedCaptions);

        var soundEffects = new List<AiSoundEffect>();
        for (var i = 0; i < AttemptsAllowed; i++)
        {
            // Attempt numbers are 1-based, which matches the ascending Number sort.
            var sfx = new AiSoundEffect(this, generateAttempt, i + 1, generationGroup, generationData, aiConnect);

            sfx.OnAddToMediaLibrary += (_, _) =>
            {
                TrackAnalytics("AI Content Saved", GetMediaLibrarySavedAnalytics());
            };

            soundEffects.Add(sfx);
            // Attempts are added to the shared collection before they finish, so they appear while
            // pending; StoppedGenerating relies on them being the last entries.
            GeneratedAudios.Add(sfx);
        }

        analyticsReporter.IncrementPromptCount(1);

        TrackAnalytics("AI Prompt Submitted", GetPromptAnalytics());

        // All attempts run at once; ConfigureAwait(true) resumes on the captured context, so the
        // analytics and selection that follow run where the UI-bound objects live.
        await Task.WhenAll(soundEffects.Select(l => l.GenerateAsync(cancellationToken))).ConfigureAwait(true);

        TrackAnalytics("AI Response Generated", GetPromptAnalytics().Merge(GetResponseAnalytics()));

        // The first attempt is the Number 1 item; it is selected without starting playback.
        soundEffects.First().SelectWithoutPlaying();

        return soundEffects;
    }

    protected override void FillRequestProperties(Dictionary<string, object> properties)
    {
        // Only the prompt's length is reported, not its text.
        properties.Add("ai-audio-generation-character-count", Prompt.Length);
        properties.Add("ai-audio-generation-generate-closed-captions", GenerateClosedCaptions);
        properties.Add("ai-audio-generation-auto-duration", AutoDuration);
        properties.Add("ai-audio-generation-duration", Duration);
        properties.Add("ai-audio-generation-prompt-influence", PromptInfluence);
    }

    internal override void RestoreSettings(GenerableAudio audio)
    {
        // Only a sound effect that carries sound-effect generation data can restore settings;
        // anything else leaves the current settings unchanged.
        if (audio is not AiSoundEffect)
        {
            return;
        }

        if (audio.GenerationData is not AiAudioSfxGenerationData generationData)
        {
            return;
        }

        Prompt = generationData.Prompt;
        AutoDuration = generationData.AutoDuration;
        Duration = generationData.Duration;
        PromptInfluence = generationData.PromptInfluence;
        GenerateClosedCaptions = generationData.GenerateClosedCaptions;
    }

    protected override void StoppedGenerating()
    {
        TrackAnalytics("AI Response Cancelled", GetPromptAnalytics().Merge(GetResponseAnalytics()));

        // Fewer items than one batch means there is no full batch to remove.
        if (GeneratedAudios.Count < AttemptsAllowed)
        {
            return;
        }

        //remove all the unfinished generations
        for (var i = 0; i < AttemptsAllowed; i++)
        {
            // Removes from the end, where the cancelled batch was appended; for example, 12 items
            // are left with 8.
            GeneratedAudios.RemoveAt(GeneratedAudios.Count-1);
        }
    }

    private IDictionary<string, object> GetPromptAnalytics() => analyticsReporter.GetPromptAnalytics(AnalyticsPromptType, true);

    private IDictionary<string, object> GetResponseAnalytics() => analyticsReporter.GetResponseAnalytics(AnalyticsResponseType, AttemptsAllowed, AnalyticsTaskType);
}
