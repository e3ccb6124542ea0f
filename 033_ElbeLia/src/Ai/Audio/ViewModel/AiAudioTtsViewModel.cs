/*
 * Drives the text-to-speech tab of the audio generation dialog. It keeps the script text, the
 * voice settings and the chosen model, builds the voice dropdown from the voices provider, and
 * turns the current settings into one generated clip. The constructor builds the model list, then
 * pre-fills the form from earlier generation data. Voice choice is restored later, when the
 * provider raises VoicesLoaded, and that handler can also start a generation at once. An optional
 * background check narrows the models to those that support the project's display language. The
 * selected model sets the text length limit and the stability steps, and can snap the values
 * already entered.
 */
using InProductContentId = Zaldaren.InProductContentId;
using IInProductContent = Zaldaren.IInProductContent;
using Zaldaren.Analytics;
using Zaldaren.Collections.ObjectModel;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Ai;
using Zaldaren.Design.Ai.Audio;
using Zaldaren.Design.Localization.Properties;
using static Zaldaren.Instances;
using Zaldaren.Model;
using ElbeLia.AI.Analytics;
using ElbeLia.Ai.AiAnalytics;
using ElbeLia.Ai.Audio.Voices;
using ElbeLia.AI.Properties;
using Zaldaren.Translation;
using Zaldaren.Utility;
using Zaldaren.Wpf;
using Zaldaren.Wpf.Icons;
using Autofac;
using ElbeLia.AI.Audio.Analytics;
using ElbeLia.AI.Audio.Models;
using ElbeLia.AI.Audio.ViewModel;
using ElbeLia.AI.Audio.Voices;
using IAiConnect = Zaldaren.ThreeSixty.Model.IAiConnect;
using AiAudioTtsGenerationData = Zaldaren.Design.Ai.Audio.AiAudioTtsGenerationData;
using Microsoft.VisualStudio.Threading;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace ElbeLia.Ai.Audio.ViewModel;

internal class AiAudioTtsViewModel : GenerableAiAudioService
{
    /// <summary>
    /// Below StabilityThreshold (non-v3 models only) or above StyleThreshold, the matching
    /// Show*Warning property turns on.
    /// </summary>
    private const double StabilityThreshold = .3;
    private const double StyleThreshold = .5;

    /// <summary>
    /// Fixed identifiers passed to the analytics reporter for prompt, response, interaction-set and
    /// search events.
    /// </summary>
    private const string AnalyticsPromptType = "tts_generate";
    private const string AnalyticsResponseType = "generation";
    private const string AnalyticsTaskType = "audio:generate";
    private const string InteractionSetTaskType = "tts:generate";
    private const string DropdownName = "storyline_voices";
    private const string DropdownLocation = "tts_ai_modal";
    private const string SearchLocation = "audio_ai_modal_voice_dropdown";

    /// <summary>
    /// One header and separator instance per section is kept for the whole life of the view model.
    /// Each rebuild reuses them, so Filter can switch their visibility without searching the list.
    /// </summary>
    private readonly MyVoiceHeaderComboBoxItem inProjectHeader = new(Resources.AiVoiceViewInProject);
    private readonly MyVoiceSeparatorComboBoxItem inProjectSeparator = new();
    private readonly MyVoiceHeaderComboBoxItem favoritesHeader = new(Resources.AiVoiceViewFavorites);
    private readonly MyVoiceSeparatorComboBoxItem favoritesSeparator = new();

    private readonly ITtsModels ttsModels;
    private readonly JoinableTaskFactory jtf;

    private bool isAdvancedSectionExpanded;
    /// <summary>
    /// Backs VoiceNotFoundWarning, not BannerText.
    /// </summary>
    private string bannerText;
    /// <summary>
    /// Starts true, so generating is allowed until the background language check says otherwise.
    /// </summary>
    private bool isDisplayLanguageSupported = true;
    private bool generateClosedCaptions = true;

    private string text;
    private double stability;
    private double speed;
    private double similarityBoost;
    private double style;
    private bool speakerBoost;
    private TtsModel selectedModel;
    private string sourceChecksum;
    private LocalizedString localizedText;
    private string searchTerm;
    private List<MyVoiceBaseComboBoxItem> items;
    private List<TtsModel> models;
    private TtsModel defaultModel;

    public event EventHandler MoreVoicesRequested;

    /// <summary>
    /// The v3 model allows NewModelMaxLength (3000) characters; every other model allows 5000.
    /// </summary>
    public int MaxTextLength => IsV3Model ? NewModelMaxLength : 5000;

    public AiAudioTtsViewModel(AiAudioDialogViewModel parent,
        IAiVoicesProvider voicesProvider,
        IAiGenerationData generationData,
        string prefillText,
        IAiConnect aiConnect,
        bool generateOnLaunch,
        IAiAudioAnalyticsReporter analyticsReporter,
        AiAnalyticsHelper analyticsHelper,
        ITtsModels ttsModels,
        JoinableTaskFactory jtf) : base(parent, aiConnect, analyticsReporter, analyticsHelper)
    {
        var inProductContent = ContainerFactoryBase.Container.Resolve<IInProductContent>();
        this.ttsModels = ttsModels;
        this.jtf = jtf;

        VoicesProvider = voicesProvider;
        // SelectedVoice is read from Items through the provider's selection, so a change in the
        // provider must also refresh SelectedVoice and CanGenerate.
        VoicesProvider.PropertyChanged += (_, args) =>
        {
            if (args.PropertyName == nameof(VoicesProvider.SelectedVoice))
            {
                NotifyPropertyChanged(nameof(CanGenerate));
                NotifyPropertyChanged(nameof(SelectedVoice));
            }
        };
        // Voice restoration waits for this event because the dropdown items and TrySelectVoice
        // need the loaded voice list. Lookup goes by voice id first, then by public owner id. Only
        // when both fail is the not-found banner set, with the voice name when one is stored.
        VoicesProvider.VoicesLoaded += (_, _) =>
        {
            FillVoicesComboBox();
            if (generationData is AiAudioTtsGenerationData ttsGenerationData &&
                !string.IsNullOrEmpty(ttsGenerationData.VoiceId))
            {
                var success = VoicesProvider.TrySelectVoice(ttsGenerationData.VoiceId);
                if (!success)
                {
                    success = VoicesProvider.TrySelectVoiceByPublicId(ttsGenerationData.PublicOwnerId);
                }
                if (!success)
                {
                    VoiceNotFoundWarning = string.IsNullOrWhiteSpace(ttsGenerationData.PublicVoiceName) ? Resources.AiVoiceNotFoundNoName : string.Format(Resources.AiVoiceNotFoundWithName, ttsGenerationData.PublicVoiceName);
                }
            }
            NotifyPropertyChanged(nameof(SelectedVoice));
            // Forces SelectedAudio to reload, since the voice list is now available.
            SelectedAudio?.ForceReload();
            if (generateOnLaunch)
            {
                // Starts only after the voices are loaded, so GenerateAsync has a SelectedVoice to
                // read.
                OnGenerateAsync().Forget();
            }
        };
        MoreVoicesCommand = new Command(_ => MoreVoicesRequested?.Invoke(this, EventArgs.Empty));
        AddFromSlideNotesCommand = new Command(AddFromSlideNotes);
        LearnMoreAboutModelsCommand = new Command(_ => inProductContent.OpenHelpLink(InProductContentId.AiToTextModelsLearnMore, null));

        // Must run before Prefill, because Prefill looks up the saved model id in Models.
        SetupModels();

        Prefill(generationData, prefillText);
    }

    private void SetupModels()
    {
        // Copies the injected models into a list that CheckIfDisplayLanguageIsSupported can later
        // shrink with RemoveAll. The v3 model is the default; defaultModel is null if that id is
        // missing.
        Models = ttsModels.Models.ToList();
        defaultModel = Models.Find(m => m.Id == "eleven_v3");
        SelectedModel = defaultModel;

        // The most recently added TTS asset in the project decides the starting model. If it has
        // no model id, or the id is not in Models, the v3 default stays.
        var lastAudio = ProjectProvider.Current.Assets
            .Where(a => a.GenerationData is AiAudioTtsGenerationData)
            .OrderBy(a => a.DateAdded).LastOrDefault();
        if (lastAudio != null)
        {
            var modelId = (lastAudio.GenerationData as AiAudioTtsGenerationData)?.ModelId;
            // An older model id is mapped to its replacement id before the lookup, so projects
            // saved with it still select a model.
            if (modelId == "eleven_turbo_v2_5")
            {
                modelId = "eleven_flash_v2_5";
            }
            var model = Models.Find(m => m.Id == modelId);
            if (model != null)
            {
                SelectedModel = model;
            }
        }

        if (CanCheckIfLanguageIsSupported)
        {
            CheckIfDisplayLanguageIsSupported();
        }
    }

    private static bool CanCheckIfLanguageIsSupported => ProjectProvider.Current.IsMultiLanguageProject;

    /// <summary>
    /// Runs in the background through the JoinableTaskFactory, so the constructor returns before
    /// this finishes. An empty result marks the display language unsupported, which disables
    /// generation. Otherwise unsupported models are removed, and if the selected one is gone the
    /// first remaining model is chosen. That can be null if none remain.
    /// </summary>
    private void CheckIfDisplayLanguageIsSupported() => jtf.RunAsync(async () =>
    {
        var language = ProjectProvider.Current.Languages.DisplayLanguage;
        var supportedModels = await ttsModels.GetModelsForLanguageAsync(language, CancellationToken.None);
        if (!supportedModels.Any())
        {
            IsDisplayLanguageSupported = false;
        }
        else
        {
            Models.RemoveAll(m => supportedModels.All(supportedModel => supportedModel.Id != m.Id));
            if (!Models.Contains(SelectedModel))
            {
                SelectedModel = Models.FirstOrDefault();
            }
            NotifyPropertiesChanged(nameof(Models));
        }
    }).Task.Forget();

    private void Prefill(IAiGenerationData generationData, string prefillText)
    {
        if (generationData is not AiAudioTtsGenerationData ttsGenerationData)
        {
            // Without TTS generation data, only the prefill text is used and every setting keeps
            // its field default.
            Text = prefillText;
        }
        else
        {
            // Prefill text wins over the stored text. The checksum and localized text are copied
            // only into fields, and they are passed on unchanged to the next generation.
            Text = prefillText ?? ttsGenerationData.Text;
            GenerateClosedCaptions = ttsGenerationData.GenerateClosedCaptions;
            Stability = ttsGenerationData.Stability;
            Speed = ttsGenerationData.Speed;
            SimilarityBoost = ttsGenerationData.SimilarityBoost;
            Style = ttsGenerationData.Style;
            SpeakerBoost = ttsGenerationData.SpeakerBoost;
            sourceChecksum = ttsGenerationData.SourceChecksum;
            localizedText = ttsGenerationData.LocalizedText;
            var modelId = ttsGenerationData.ModelId;
            if (modelId == "eleven_turbo_v2_5")
            {
                modelId = "eleven_flash_v2_5";
            }
            var model = Models.Find(m => m.Id == modelId);
            if (model != null)
            {
                SelectedModel = model;
            }
        }
    }

    public void DropdownOpened() => TrackAnalytics("Dropdown Opened", new Dictionary<string, object>
    {
        { "dropdown_name", DropdownName },
        { "dropdown_location", DropdownLocation },
    });

    /// <summary>
    /// Rebuilds the dropdown in three groups: in-project voices, then favorites, then all other
    /// voices. The first two groups are each sorted by name and framed by a header and separator. A
    /// voice that is both in-project and favorite appears in both groups. The rest are listed
    /// non-legacy first, then by name. New item objects are created on each rebuild, so the
    /// previous selection is saved by id and selected again afterwards. Filter is then applied
    /// again so the current search term still holds.
    /// </summary>
    internal void FillVoicesComboBox()
    {
        var currentlySelectedVoiceId = SelectedVoice?.Voice.Id;
        var comboItems = new List<MyVoiceBaseComboBoxItem>();
        var voices = VoicesProvider.Voices;
        if (voices.Any(v => v.IsInProject))
        {
            comboItems.Add(inProjectHeader);
            foreach (var voice in voices.Where(v => v.IsInProject).OrderBy(v => v.Name))
            {
                comboItems.Add(new MyVoiceComboBoxItem(voice));
            }
            comboItems.Add(inProjectSeparator);
        }
        if (voices.Any(v => v.IsFavorite))
        {
            comboItems.Add(favoritesHeader);
            foreach (var voice in voices.Where(v => v.IsFavorite).OrderBy(v => v.Name))
            {
                comboItems.Add(new MyVoiceComboBoxItem(voice));
            }
            comboItems.Add(favoritesSeparator);
        }
        foreach (var voice in voices.Where(v => !v.IsFavorite && !v.IsInProject).OrderBy(v => v.IsLegacy).ThenBy(v => v.Name))
        {
            comboItems.Add(new MyVoiceComboBoxItem(voice));
        }
        Items = comboItems;
        Filter();
        VoicesProvider.TrySelectVoice(currentlySelectedVoiceId);
        NotifyPropertyChanged(nameof(SelectedVoice));
    }

    protected override void ResetSettings()
    {
        // If language filtering removed the default model, the first remaining model is chosen.
        // Otherwise the default is used, which is null when the v3 id was never found.
        SelectedModel = defaultModel != null && !Models.Contains(defaultModel) ? Models.FirstOrDefault() : defaultModel;
        Stability = .5;
        Speed = 1;
        SimilarityBoost = 1;
        Style = 0;
        SpeakerBoost = true;
        GenerateClosedCaptions = true;
    }

    /// <summary>
    /// The new clip is put at index 0 of GeneratedAudios before the await, so it is visible while
    /// it renders, and StoppedGenerating can remove it from that slot. VoiceNotFoundWarning is
    /// cleared because an explicit voice is now used. CanGenerate is expected to have checked that
    /// a voice and a model are selected, since both are read here without null checks.
    /// </summary>
    protected override async Task<IEnumerable<GenerableAudio>> GenerateAsync(CancellationToken cancellationToken)
    {
        VoiceNotFoundWarning = null;
        var generationData = new AiAudioTtsGenerationData(text, GenerateClosedCaptions, stability, speed, similarityBoost, style, speakerBoost, SelectedVoice.Voice.Id, SelectedModel.Id, SelectedVoice.Voice.PublicVoiceId, SelectedVoice.Voice.PublicOwnerId, SelectedVoice.Voice.PublicVoiceName, sourceChecksum, localizedText);
        var textToSpeech = new AiTextToSpeech(this, generateAttempt, SelectedVoice.Voice, SelectedModel, generationData, aiConnect);
        GeneratedAudios.Insert(0, textToSpeech);
        analyticsReporter.IncrementPromptCount();
        TrackAnalytics("AI Prompt Submitted", analyticsReporter.GetPromptAnalytics(AnalyticsPromptType, true));
        await textToSpeech.GenerateAsync(cancellationToken);
        TrackAnalytics("AI Response Generated", GetResponseAnalytics().Merge(GetPromptAnalytics()));
        textToSpeech.SelectWithoutPlaying();
        // Saving the clip to the media library can change which voices count as in-project, so the
        // dropdown is rebuilt.
        textToSpeech.OnAddToMediaLibrary += (_, _) =>
        {
            FillVoicesComboBox();
            TrackAnalytics("AI Content Saved", GetMediaLibrarySavedAnalytics());
        };
        return [textToSpeech];
    }

    /// <summary>
    /// Dictionary.Add throws on an existing key, so the incoming properties must not already hold
    /// these keys.
    /// </summary>
    protected override void FillRequestProperties(Dictionary<string, object> properties)
    {
        SelectedVoice?.Voice?.FillAnalyticsProperties(properties);
        properties.Add("ai-audio-generation-model-id", SelectedModel?.Id);
        properties.Add("ai-audio-generation-character-count", Text.Length);
        properties.Add("ai-audio-generation-generate-closed-captions", GenerateClosedCaptions);
        properties.Add("ai-audio-generation-stability", Stability);
        properties.Add("ai-audio-generation-speed", Speed);
        properties.Add("ai-audio-generation-similarity-boost", SimilarityBoost);
        properties.Add("ai-audio-generation-style", Style);
        properties.Add("ai-audio-generation-speaker-boost", SpeakerBoost);
    }

    protected override void StoppedGenerating()
    {
        TrackAnalytics("AI Response Cancelled", GetResponseAnalytics().Merge(GetPromptAnalytics()));
        // Removes the newest entry, which is where GenerateAsync puts its in-progress clip.
        if (GeneratedAudios.Count > 0)
        {
            GeneratedAudios.RemoveAt(0);
        }
    }

    internal override void RestoreSettings(GenerableAudio audio)
    {
        // Only text-to-speech clips with TTS generation data are restored; other audio is ignored.
        if (audio is not AiTextToSpeech || audio.GenerationData is not AiAudioTtsGenerationData ttsGenerationData)
        {
            return;
        }

        VoicesProvider.TrySelectVoice(ttsGenerationData.VoiceId);
        Text = ttsGenerationData.Text;
        GenerateClosedCaptions = ttsGenerationData.GenerateClosedCaptions;
        // Falls back to the first model when the saved model id is not in the current, possibly
        // filtered, list.
        SelectedModel = Models.Find(m => m.Id == ttsGenerationData.ModelId) ?? Models.First();
        Stability = ttsGenerationData.Stability;
        Speed = ttsGenerationData.Speed;
        SimilarityBoost = ttsGenerationData.SimilarityBoost;
        Style = ttsGenerationData.Style;
        SpeakerBoost = ttsGenerationData.SpeakerBoost;
        sourceChecksum = ttsGenerationData.SourceChecksum;
        localizedText = ttsGenerationData.LocalizedText;
    }

    /// <summary>
    /// Copies the current slide's notes as plain text, cut to MaxTextLength. For example, 4000
    /// characters of notes stay whole under a 5000 limit but are cut to 3000 under the v3 model.
    /// Empty or missing notes leave Text unchanged and send no analytics.
    /// </summary>
    private void AddFromSlideNotes()
    {
        var notes = ProjectProvider.CurrentSlide?.Note;
        if (string.IsNullOrEmpty(notes))
        {
            return;
        }

        var noteText = TextEditor.GetPlainText(notes);
        if (noteText.Length > MaxTextLength)
        {
            noteText = noteText.Substring(0, MaxTextLength);
        }
        Text = noteText;
        var properties = GetCommonAnalyticsProperties();
        Analytics.Track("ai-audio-generation-copy-from-slide-notes", properties);
    }

    /// <summary>
    /// Marks each voice visible when it matches the search term. A group header and its separator
    /// stay visible only while at least one visible voice belongs to that group: in-project for the
    /// first pair, favorite for the second.
    /// </summary>
    private void Filter()
    {
        if (items == null)
        {
            return;
        }
        var comboItems = items.OfType<MyVoiceComboBoxItem>().ToList();
        foreach (var voice in comboItems)
        {
            voice.IsVisible = voice.Voice.IsSearchMatch(searchTerm);
        }
        var showFavorites = comboItems.Any(v => v.IsVisible && v.Voice.IsInProject);
        inProjectHeader.IsVisible = showFavorites;
        inProjectSeparator.IsVisible = showFavorites;
        var showInProject = comboItems.Any(v => v.IsVisible && v.Voice.IsFavorite);
        favoritesHeader.IsVisible = showInProject;
        favoritesSeparator.IsVisible = showInProject;
    }

    #region Properties
    public override AiAudioServiceType ServiceType => AiAudioServiceType.TextToSpeech;

    public override string Header => Resources.AiAudioTextToSpeechHeader;

    public override IconType Icon => IconType.TextToSpeech;

    public override bool IsTab => true;

    public override bool HideFooter => false;

    public override AiAudioServiceType? BackToServiceType => null;

    public override string BackButtonText => string.Empty;

    public override bool ShowAddedVoices => false;

    public override InProductContentId InProductContentId => InProductContentId.TextToSpeech;

    public override string PlaceholderText => Resources.AiTtsPlaceholderText;

    public override string GenerateButtonText =>
        IsGenerating ? Resources.AiTtsGeneratingButtonText : Resources.AiTtsGenerateButtonText;

    /// <summary>
    /// Explains why the generate button is disabled when the display language is unsupported; null
    /// means no tooltip.
    /// </summary>
    public string GenerateToolTip => IsDisplayLanguageSupported
        ? null
        : string.Format(Resources.AiTtsUnsupportedLanguageTooltip, ProjectProvider.Current.Languages.DisplayLanguage.DisplayNativeName);

    /// <summary>
    /// Generation needs non-blank text, no generation in progress, a selected voice that is not
    /// past its notice period, a selected model and a supported display language.
    /// </summary>
    public override bool CanGenerate =>
        !string.IsNullOrWhiteSpace(Text) &&
        !IsGenerating &&
        VoicesProvider.SelectedVoice is { IsPastNoticePeriod: false, } &&
        SelectedModel != null &&
        IsDisplayLanguageSupported;

    /// <summary>
    /// Builds a new instance on each read, taking the reporter's current interaction set id.
    /// </summary>
    public override InteractionSetData InteractionSetData => new()
    {
        Id = analyticsReporter.InteractionSetId,
        WorkflowKey = null,
        TaskType = InteractionSetTaskType,
        ResourceType = InteractionSetResourceType,
        HasSourceContent = false
    };

    public string Text
    {
        get => text;
        set
        {
            text = value;
            NotifyPropertyChanged();
            // CanGenerate depends on Text being non-blank, so it is raised too.
            NotifyPropertyChanged(nameof(CanGenerate));
        }
    }

    public bool GenerateClosedCaptions
    {
        get => generateClosedCaptions;
        set
        {
            generateClosedCaptions = value;
            NotifyPropertyChanged();
        }
    }

    public bool IsV3Model => SelectedModel is { Id: "eleven_v3", };

    /// <summary>
    /// The v3 model's stability slider moves in steps of 0.5, matching the snapping in
    /// ValidateV3ModelValues. Other models move in steps of 0.01.
    /// </summary>
    public double StabilityTickFrequency => IsV3Model ? 0.5 : 0.01;

    public double Stability
    {
        get => stability;
        set
        {
            stability = value;
            NotifyPropertyChanged();
            // ShowStabilityWarning reads Stability, so it is refreshed with it.
            NotifyPropertyChanged(nameof(ShowStabilityWarning));
        }
    }

    public double Speed
    {
        get => speed;
        set
        {
            speed = value;
            NotifyPropertyChanged();
        }
    }

    public double SimilarityBoost
    {
        get => similarityBoost;
        set
        {
            similarityBoost = value;
            NotifyPropertyChanged();
        }
    }

    public double Style
    {
        get => style;
        set
        {
            style = value;
            NotifyPropertyChanged();
            NotifyPropertyChanged(nameof(ShowStyleWarning));
        }
    }

    public bool SpeakerBoost
    {
        get => speakerBoost;
        set
        {
            speakerBoost = value;
            NotifyPropertyChanged();
        }
    }

    public bool ShowStabilityWarning => !IsV3Model && Stability < StabilityThreshold;

    public bool ShowStyleWarning => Style > StyleThreshold;

    public bool AreAdvancedSettingsEnabled => IsDisplayLanguageSupported;

    public bool AreAdvancedSettingsExpanded
    {
        get => isAdvancedSectionExpanded;
        set
        {
            isAdvancedSectionExpanded = value;
            NotifyPropertyChanged();
        }
    }

    public string SearchTerm
    {
        get => searchTerm;
        set
        {
            var previousSearchTerm = searchTerm;
            searchTerm = value;
            // Search Started fires only when the term goes from blank to non-blank. Typing "a"
            // then "ab" records one event, and clearing then typing again records another.
            if (string.IsNullOrWhiteSpace(previousSearchTerm) && !string.IsNullOrWhiteSpace(value))
            {
                TrackAnalytics("Search Started", GetSearchAnalytics("search_location"));
            }
            Filter();
            NotifyPropertyChanged();
        }
    }

    public bool HasWarning => !IsDisplayLanguageSupported || VoiceNotFound;

    public string BannerText { get; set; }

    public bool VoiceNotFound { get; set; }

    /// <summary>
    /// A non-empty message sets VoiceNotFound and copies the message into BannerText. Setting null
    /// clears VoiceNotFound but leaves BannerText as it was, and HasWarning then depends only on
    /// language support.
    /// </summary>
    public string VoiceNotFoundWarning
    {
        get => bannerText;
        set
        {
            bannerText = value;
            VoiceNotFound = !string.IsNullOrEmpty(value);
            NotifyPropertyChanged();
            if (VoiceNotFound)
            {
                BannerText = VoiceNotFoundWarning;
            }

            NotifyPropertiesChanged([nameof(HasWarning), nameof(BannerText)]);
        }
    }

    public string LanguageNotSupportedMessage =>
        string.Format(Resources.AiTtsUnsupportedLanguage,
            ProjectProvider.Current.Languages.DisplayLanguage.DisplayNativeName,
            ProjectProvider.Current.Languages.PrimaryLanguage.DisplayNativeName);

    public bool IsDisplayLanguageSupported
    {
        // A project that is not multi-language always counts as supported, whatever the stored
        // field holds.
        get => isDisplayLanguageSupported || !CanCheckIfLanguageIsSupported;
        set
        {
            isDisplayLanguageSupported = value;
            NotifyPropertyChanged();
            // Each time the field is set false in a multi-language project, the banner shows the
            // language message and an unsupported-language event is sent.
            if (!IsDisplayLanguageSupported)
            {
                BannerText = LanguageNotSupportedMessage;
                SendAnalytics();
            }
            NotifyPropertiesChanged([
                nameof(BannerText),
                nameof(CanGenerate),
                nameof(GenerateToolTip),
                nameof(AreAdvancedSettingsEnabled),
                nameof(HasWarning)]);
        }
    }

    /// <summary>
    /// Fills the placeholder template with the slide-notes content id and a command link that the
    /// view binds to AddFromSlideNotesCommand.
    /// </summary>
    public string TextBoxPlaceholder => string.Format(Resources.AiTtsTextPlaceholder,
        $"{InProductContentId.AddFromSlideNotes}",
        "command:AddFromSlideNotesCommand");

    public IAiVoicesProvider VoicesProvider { get; }

    public List<MyVoiceBaseComboBoxItem> Items
    {
        get => items;
        set
        {
            items = value;
            NotifyPropertyChanged();
        }
    }

    public MyVoiceComboBoxItem SelectedVoice
    {
        // Resolves to the dropdown item that wraps the provider's selected voice. It is null when
        // Items is not built yet or that voice is not in the list.
        get =>
            Items?
                .OfType<MyVoiceComboBoxItem>()
                .FirstOrDefault(v => v.Voice == VoicesProvider.SelectedVoice);
        set
        {
            // The analytics position is the voice's index among visible items only. For example,
            // it is 2 when it is the third visible entry, counting visible headers.
            if (value is not null)
            {
                var voice = value.Voice;
                var visibleItems = Items.Where(i => i.IsVisible).ToList();
                var index = visibleItems.IndexOf(value);
                TrackAnalytics("Search Item Selected", GetSearchAnalytics("search_location")
                    .SetItem("search_item_id", voice?.Id)
                    .SetItem("search_item_name", voice?.Name)
                    .SetItem("search_item_position", index)
                    .SetItem("search_results_displayed", visibleItems.Count));
            }
            VoicesProvider.SelectedVoice = value?.Voice;
            // Picking a voice by hand clears any not-found banner left from restoring settings.
            VoiceNotFoundWarning = null;
        }
    }

    public List<TtsModel> Models
    {
        get => models;
        // Raises no change notification; CheckIfDisplayLanguageIsSupported raises Models itself
        // after changing the list.
        set => models = value;
    }

    public TtsModel SelectedModel
    {
        get => selectedModel;
        set
        {
            selectedModel = value;
            // Runs before the notifications, so bindings see text and stability already cut or
            // snapped for the v3 model.
            ValidateV3ModelValues();
            NotifyPropertyChanged();
            NotifyPropertiesChanged([nameof(StabilityTickFrequency), nameof(IsV3Model), nameof(MaxTextLength), nameof(CanGenerate)]);
        }
    }

    public ICommand MoreVoicesCommand { get; }

    public ICommand AddFromSlideNotesCommand { get; }

    public ICommand LearnMoreAboutModelsCommand { get; }
    #endregion

    #region Analytics
    private IDictionary<string, object> GetPromptAnalytics()
    {
        return analyticsReporter.GetPromptAnalytics(AnalyticsPromptType, true);
    }

    private IDictionary<string, object> GetResponseAnalytics()
    {
        return analyticsReporter.GetResponseAnalytics(AnalyticsResponseType, 1, AnalyticsTaskType);
    }

    private IDictionary<string, object> GetSearchAnalytics(string locationKey)
    {
        return analyticsReporter.GetSearchAnalytics(locationKey, SearchLocation, null);
    }

    /// <summary>
    /// Static because it reads only the current project. It records the project id, the display and
    /// primary language names, and the localization project id.
    /// </summary>
    private static void SendAnalytics()
    {
        var project = ProjectProvider.Current;
        Analytics.Track("ai-tts-unsupported-language", new Dictionary<string, object>
        {
            { "project-id", project.Guid.ToString() },
            { "project-display-language", project.Languages?.DisplayLanguage.Name },
            { "project-primary-language", project.Languages?.PrimaryLanguage.Name },
            { "localization-project-id", project.LocalizationProjectId },
        });
    }
    #endregion

    #region Validation
    /// <summary>
    /// Applies only to the v3 model. Text longer than NewModelMaxLength is cut, and stability is
    /// rounded to the nearest 0.5 and clamped to 0–1. For example, 0.3 gives 0.6, which rounds to
    /// 1, so 0.5. An input of 0.75 gives 1.5, which rounds away from zero to 2, so 1.0.
    /// </summary>
    private void ValidateV3ModelValues()
    {
        if (!IsV3Model)
        {
            return;
        }

        if (!string.IsNullOrWhiteSpace(Text) && Text.Length > NewModelMaxLength)
        {
            Text = Text.Substring(0, NewModelMaxLength);
        }

        var snappedStability = Math.Round(Stability * 2, MidpointRounding.AwayFromZero) / 2;
        Stability = Math.Min(1, Math.Max(0, snappedStability));
    }
    #endregion

    #region Constants
    /// <summary>
    /// The v3 character limit, used by MaxTextLength and ValidateV3ModelValues.
    /// </summary>
    private const int NewModelMaxLength = 3000;
    #endregion
}
