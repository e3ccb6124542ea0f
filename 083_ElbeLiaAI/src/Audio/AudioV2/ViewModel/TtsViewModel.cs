/*
 * Drives the text-to-speech tab of the AI audio dialog. It keeps the voice, model and
 * voice-setting fields, builds the sectioned voice dropdown from the voices manager and filters it
 * by search term, and turns the current fields into one AiTextToSpeech generation. The constructor
 * subscribes to voice-manager events and sets up the grouping of the project-audio list and the
 * available models. Initialize restores the last-used settings with empty text, subscribes to
 * project-audio changes and, in multi-language projects, starts an async check that can narrow the
 * models or block generation. IsDirty compares the fields with the base class's snapshot, and
 * Dispose undoes every subscription made by the constructor and by Initialize.
 */
using ElbeLia.AI.Chat.Context;
using ElbeLia.Ai;
using ElbeLia.Ai.AiAnalytics;
using ElbeLia.Ai.Audio.ViewModel;
using AnalyticsHelper = ElbeLia.AI.Analytics.AnalyticsHelper;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using Zaldaren.ApplicationDispatcher;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Ai.Audio;
using Zaldaren.Design.ThreeSixtyDegreeMedia.Model;
using Zaldaren.Design.Localization.Properties;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Audio.Analytics;
using ElbeLia.AI.Audio.AudioV2.Voices;
using ElbeLia.AI.Audio.Models;
using ElbeLia.AI.Audio.ViewModel;
using ElbeLia.AI.Audio.Voices;
using ElbeLia.AI.Properties;
using Zaldaren;
using Zaldaren.Design.Shapes;
using Zaldaren.Analytics;
using Zaldaren.Design.UI;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Translation;
using Zaldaren.Utility;
using Zaldaren.Wpf;
using Zaldaren.Wpf.Icons;
using Microsoft.VisualStudio.Threading;
using Resources = ElbeLia.AI.Properties.Resources;
using TextEditor = Zaldaren.Design.TextEditor;

namespace ElbeLia.AI.Audio.AudioV2.ViewModel
{
    /// <summary>
    /// Specializes the generic generable-audio service for text-to-speech, using
    /// AiAudioTtsGenerationData as the record of every setting needed to generate or restore one
    /// voiceover.
    /// </summary>
    internal class TtsViewModel : GenerableAiAudioService<AiAudioTtsGenerationData>
    {
        #region Fields & Constructor

        /// <summary>
        /// Fixed keys passed to the analytics reporter and to TrackAnalytics so that prompt,
        /// response, dropdown and search events from this tab can be told apart.
        /// </summary>
        private const string AnalyticsPromptType = "tts_generate";
        private const string AnalyticsResponseType = "generation";
        private const string AnalyticsTaskType = "audio:generate";
        private const string InteractionSetTaskType = "tts:generate";
        private const string DropdownName = "storyline_voices";
        private const string DropdownLocation = "tts_ai_modal";
        private const string SearchLocation = "audio_ai_modal_voice_dropdown";

        private string text;
        private bool generateClosedCaptions;
        private double stability;
        private double speed;
        private double similarityBoost;
        private double style;
        private bool speakerBoost;
        private bool areAdvancedSettingsExpanded;
        private string searchTerm;
        private string voiceNotFoundWarning;
        private List<ComboBoxItemBase> items;
        private VoiceComboBoxItem selectedVoice;
        private TtsModel selectedModel;
        /// <summary>
        /// Carried from loaded generation data into the next generation data unchanged. Initialize
        /// clears it with localizedText so that a fresh session does not inherit values from the
        /// last asset.
        /// </summary>
        private string sourceChecksum;
        private LocalizedString localizedText;
        /// <summary>
        /// Starts as true so generation is allowed until the async language check reports that no
        /// model supports the display language.
        /// </summary>
        private bool isDisplayLanguageSupported = true;

        private readonly ITtsModels ttsModels;
        private readonly JoinableTaskFactory jtf;

        /// <summary>
        /// Set once in SetupModels, and used again by ResetSettings so that a reset returns to
        /// TtsModel.Default even after the language check has pruned the list.
        /// </summary>
        private TtsModel defaultModel;
        /// <summary>
        /// Holds only the most recent display-language check; starting a new check or disposing
        /// cancels the previous one.
        /// </summary>
        private CancellationTokenSource displayLanguageCheckCts;

        /// <summary>
        /// Kept apart from Items so that Filter can decide whether the Recent header still has any
        /// visible entries. It starts empty so Filter works before the first fill.
        /// </summary>
        private List<VoiceComboBoxItem> recentItems = [];
        /// <summary>
        /// Header rows are created once and reused on every rebuild; Filter only toggles their
        /// IsVisible.
        /// </summary>
        private readonly HeaderComboBoxItem usedInThisProjectHeader = new(Resources.AiVoiceViewUsedInThisProject);
        private readonly HeaderComboBoxItem recentHeader = new(Resources.AiVoiceViewRecent);
        private readonly HeaderComboBoxItem favoritesHeader = new(Resources.AiVoiceViewFavorites, icon: IconType.Star);
        private readonly HeaderComboBoxItem zaldarenVoicesHeader = new(Resources.AiVoiceTabZaldaren, true, IconType.ZaldarenAmbassador);

        /// <summary>
        /// Keyed by voice Id so that every project audio using the same voice gets the same
        /// VoiceGroup instance, which is what the "VoiceGroup" grouping in the constructor groups
        /// on.
        /// </summary>
        private readonly Dictionary<string, VoiceGroup> voiceGroups = new();

        public TtsViewModel(
            AiAudioDialogViewModel parent,
            IAiVoicesManager voicesManager,
            IAiAudioAnalyticsReporter analyticsReporter,
            ITtsModels ttsModels,
            IInProductContent inProductContent,
            IAiConnect aiConnect,
            IStorylineContext storylineContext,
            IMessageDispatcher messageDispatcher,
            AiAnalyticsHelper analyticsHelper,
            IProjectNavigator projectNavigator,
            JoinableTaskFactory jtf)
            : base(parent, aiConnect, storylineContext,
                messageDispatcher,
                analyticsReporter, analyticsHelper, projectNavigator, jtf)
        {
            this.ttsModels = ttsModels;
            this.jtf = jtf;
            VoicesManager = voicesManager;
            // These three handlers rebuild the dropdown whenever the manager's lists change.
            // Dispose removes them, and nothing else does.
            VoicesManager.VoicesLoaded += OnVoicesLoaded;
            VoicesManager.FavoritesChanged += OnVoiceFavoritesChanged;
            VoicesManager.RecentVoicesChanged += OnRecentVoicesChanged;

            // The command only raises MoreVoicesRequested; whatever handles it is up to the
            // subscriber.
            MoreVoicesCommand = new Command(_ => MoreVoicesRequested?.Invoke(this, EventArgs.Empty));
            AddFromSlideNotesCommand = new Command(AddFromSlideNotes);
            LearnMoreAboutModelsCommand = new Command(_ => inProductContent.OpenHelpLink(InProductContentId.TextToSpeechModels, null));

            // Audios are grouped per voice, and the groups come out ordered by voice name because
            // that is the first sort key. Inside a group they sort by scene, slide and name, so
            // slide 2 of scene 1 precedes slide 1 of scene 2.
            ProjectAudiosView.GroupDescriptions.Add(new PropertyGroupDescription("VoiceGroup"));
            ProjectAudiosView.SortDescriptions.Add(new SortDescription("VoiceGroup.Voice.Name", ListSortDirection.Ascending));
            ProjectAudiosView.SortDescriptions.Add(new SortDescription("SceneIndex", ListSortDirection.Ascending));
            ProjectAudiosView.SortDescriptions.Add(new SortDescription("SlideIndex", ListSortDirection.Ascending));
            ProjectAudiosView.SortDescriptions.Add(new SortDescription("DisplayName", ListSortDirection.Ascending));

            // Runs last so that the Models list and a selected model exist before Initialize or
            // any binding reads them.
            SetupModels();
        }

        #endregion

        #region Events

        public event EventHandler MoreVoicesRequested;

        #endregion

        #region Properties

        /// <summary>
        /// Falls back to 5000 characters when no model is selected.
        /// </summary>
        public int MaxTextLength => SelectedModel?.MaxTextLength ?? 5000;
        public override AiAudioServiceType ServiceType => AiAudioServiceType.TextToSpeech;
        public override string Header => Resources.AiAudioTextToSpeechHeader;
        public override IconType Icon => IconType.TextToSpeech;
        public override bool IsTab => true;
        public override AiAudioServiceType? BackToServiceType => null;
        public override string BackButtonText => string.Empty;
        public override string PlaceholderText => Resources.AiAudioTtsPlaceholderText;
        /// <summary>
        /// Switches the label while IsGenerating is true. No change notification for it is raised
        /// here, so its updates rely on notifications for IsGenerating.
        /// </summary>
        public override string GenerateButtonText => IsGenerating ? Resources.AiTtsGeneratingButtonText : Resources.AiTtsGenerateVoiceover;
        /// <summary>
        /// Null when the language is supported, so no tooltip shows; otherwise it names the
        /// project's display language.
        /// </summary>
        public string GenerateToolTip => IsDisplayLanguageSupported ? null : string.Format(Resources.AiTtsUnsupportedLanguageTooltip, ProjectProvider.Current.Languages.DisplayLanguage.DisplayNativeName);

        /// <summary>
        /// Same checks as HasValidGenerationInputs, plus no generation already running. An expired
        /// voice or a missing model disables the button even when text is present.
        /// </summary>
        public override bool CanGenerate =>
            !string.IsNullOrWhiteSpace(Text) &&
            !IsGenerating &&
            SelectedVoice?.Voice is { IsExpired: false } &&
            SelectedModel != null &&
            IsDisplayLanguageSupported;

        public override string NewButtonText => Resources.AiAudioNewTextToSpeechButtonText;
        public override string InThisProjectLabel => Resources.AiTtsInThisProject;
        public override string EmptyProjectAudiosMessage => Resources.AiTtsEmptyProjectAudiosMessage;
        public override string UnsavedChangesMessage => Resources.AiAudioUnsavedTtsChangesMessage;

        /// <summary>
        /// Builds a new object on each read, so it always carries the reporter's current
        /// interaction set id.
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
                // Notifications below are raised even when SetField found the value unchanged,
                // because CanGenerate and IsDirty depend on Text.
                SetField(ref text, value);
                NotifyPropertiesChanged(nameof(CanGenerate), nameof(IsDirty), nameof(IsNewButtonEnabled), nameof(NewButtonDisabledToolTip));
            }
        }

        public bool GenerateClosedCaptions
        {
            get => generateClosedCaptions;
            set
            {
                SetField(ref generateClosedCaptions, value);
                NotifyPropertiesChanged(nameof(IsDirty), nameof(IsNewButtonEnabled), nameof(NewButtonDisabledToolTip));
            }
        }

        public double Stability
        {
            get => stability;
            set
            {
                SetField(ref stability, value);
                // The warning depends on the selected model's threshold, so it must be
                // re-evaluated whenever Stability moves.
                NotifyPropertyChanged(nameof(ShowStabilityWarning));
                NotifyPropertiesChanged(nameof(IsDirty), nameof(IsNewButtonEnabled), nameof(NewButtonDisabledToolTip));
            }
        }

        public double Speed
        {
            get => speed;
            set
            {
                SetField(ref speed, value);
                NotifyPropertiesChanged(nameof(IsDirty), nameof(IsNewButtonEnabled), nameof(NewButtonDisabledToolTip));
            }
        }

        public double SimilarityBoost
        {
            get => similarityBoost;
            set
            {
                SetField(ref similarityBoost, value);
                NotifyPropertiesChanged(nameof(IsDirty), nameof(IsNewButtonEnabled), nameof(NewButtonDisabledToolTip));
            }
        }

        public double Style
        {
            get => style;
            set
            {
                SetField(ref style, value);
                NotifyPropertiesChanged(nameof(ShowStyleWarning), nameof(IsDirty), nameof(IsNewButtonEnabled), nameof(NewButtonDisabledToolTip));
            }
        }

        public bool SpeakerBoost
        {
            get => speakerBoost;
            set
            {
                SetField(ref speakerBoost, value);
                NotifyPropertiesChanged(nameof(IsDirty), nameof(IsNewButtonEnabled), nameof(NewButtonDisabledToolTip));
            }
        }

        /// <summary>
        /// Each model decides its own thresholds; with no model selected both warnings are false.
        /// </summary>
        public bool ShowStabilityWarning => SelectedModel?.IsStabilityTooLow(Stability) == true;
        public bool ShowStyleWarning => SelectedModel?.IsStyleTooHigh(Style) == true;
        /// <summary>
        /// Advanced settings are disabled exactly when generation is blocked by an unsupported
        /// display language.
        /// </summary>
        public bool AreAdvancedSettingsEnabled => IsDisplayLanguageSupported;

        /// <summary>
        /// Only a view state: it is not part of the generation data, so it never affects IsDirty.
        /// </summary>
        public bool AreAdvancedSettingsExpanded
        {
            get => areAdvancedSettingsExpanded;
            set
            {
                areAdvancedSettingsExpanded = value;
                NotifyPropertyChanged(nameof(AreAdvancedSettingsExpanded));
            }
        }

        public string SearchTerm
        {
            get => searchTerm;
            set
            {
                // The old value is kept only to detect the blank-to-text transition below.
                var previousSearchTerm = searchTerm;
                searchTerm = value;

                // Track when search term transitions from empty to non-empty
                if (string.IsNullOrWhiteSpace(previousSearchTerm) && !string.IsNullOrWhiteSpace(value))
                {
                    // For example, "" to "a" tracks one event, "a" to "ab" tracks none, and
                    // clearing back to "" then typing again tracks another.
                    TrackAnalytics("Search Started", GetSearchAnalytics("search_location"));
                }

                // Filter runs on every change, including clearing, so clearing the term makes all
                // voices visible again.
                Filter();
                NotifyPropertyChanged(nameof(SearchTerm));
            }
        }

        /// <summary>
        /// Either warning source turns the banner on; BannerText holds whichever message was
        /// written last.
        /// </summary>
        public bool HasWarning => !IsDisplayLanguageSupported || VoiceNotFound;
        public string BannerText { get; set; }
        public bool VoiceNotFound { get; set; }

        public string VoiceNotFoundWarning
        {
            get => voiceNotFoundWarning;
            set
            {
                // Setting null or empty clears VoiceNotFound but leaves BannerText as it was, so
                // HasWarning alone decides whether the banner shows.
                voiceNotFoundWarning = value;
                VoiceNotFound = !string.IsNullOrEmpty(value);

                NotifyPropertyChanged(nameof(VoiceNotFoundWarning));

                if (VoiceNotFound) BannerText = VoiceNotFoundWarning;

                NotifyPropertiesChanged(nameof(HasWarning), nameof(BannerText));
            }
        }

        /// <summary>
        /// Static and computed on each read from the current project, so it follows changes of the
        /// display or primary language.
        /// </summary>
        public static string LanguageNotSupportedMessage => string.Format(
            Resources.AiTtsUnsupportedLanguage,
            ProjectProvider.Current.Languages.DisplayLanguage.DisplayNativeName,
            ProjectProvider.Current.Languages.PrimaryLanguage.DisplayNativeName);

        public bool IsDisplayLanguageSupported
        {
            // A project that is not multi-language always reads as supported, whatever the field
            // holds.
            get => isDisplayLanguageSupported || !CanCheckIfLanguageIsSupported;
            set
            {
                isDisplayLanguageSupported = value;
                NotifyPropertyChanged(nameof(IsDisplayLanguageSupported));

                // Uses the getter, so in a single-language project assigning false neither changes
                // the banner nor sends the analytics event.
                if (!IsDisplayLanguageSupported)
                {
                    BannerText = LanguageNotSupportedMessage;
                    SendAnalytics();
                }

                NotifyPropertiesChanged(nameof(BannerText), nameof(CanGenerate), nameof(GenerateToolTip), nameof(AreAdvancedSettingsEnabled), nameof(HasWarning));
            }
        }

        /// <summary>
        /// Fills the resource format with the help content id for TTS tips and a reference string
        /// naming AddFromSlideNotesCommand.
        /// </summary>
        public string TextBoxPlaceholder => string.Format(Resources.AiTtsTextPlaceholder, $"{InProductContentId.TextToSpeechTips}", "command:AddFromSlideNotesCommand");

        public IAiVoicesManager VoicesManager { get; }

        public List<ComboBoxItemBase> Items
        {
            get => items;
            set => SetField(ref items, value);
        }

        public VoiceComboBoxItem SelectedVoice
        {
            get => selectedVoice;
            set
            {
                // Returns early when the same item is assigned again, so the voices manager is
                // told about a selection only once per change.
                if (!SetField(ref selectedVoice, value)) return;

                // A null item passes a null id to the voices manager.
                VoicesManager.SelectVoice(value?.Voice.Id);
                NotifyPropertiesChanged(nameof(CanGenerate), nameof(IsDirty), nameof(IsNewButtonEnabled), nameof(NewButtonDisabledToolTip));
            }
        }

        public List<TtsModel> Models { get; set; }

        public TtsModel SelectedModel
        {
            get => selectedModel;
            set
            {
                // Returns early when the same model is assigned again, so the model's limits are
                // not re-applied.
                if (!SetField(ref selectedModel, value)) return;

                // May rewrite Text and Stability through the model's rules before the dependent
                // properties are announced.
                ApplySelectedModelLimits();

                NotifyPropertiesChanged(
                    nameof(ShowStabilityWarning),
                    nameof(ShowStyleWarning),
                    nameof(MaxTextLength),
                    nameof(CanGenerate),
                    nameof(IsDirty),
                    nameof(IsNewButtonEnabled),
                    nameof(NewButtonDisabledToolTip));
            }
        }

        public override InProductContentId InProductContentId => InProductContentId.TextToSpeech;

        /// <summary>
        /// Reads false when there is no TTS snapshot to compare against.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                if (snapshotData is not AiAudioTtsGenerationData snapshot) return false;

                // Doubles are compared through FloatingPointHelper rather than with ==, so tiny
                // rounding differences in slider values do not mark the form as changed.
                var dataMatches = Text == snapshot.Text &&
                                  GenerateClosedCaptions == snapshot.GenerateClosedCaptions &&
                                  !FloatingPointHelper.NotEqual(Stability, snapshot.Stability) &&
                                  !FloatingPointHelper.NotEqual(Speed, snapshot.Speed) &&
                                  !FloatingPointHelper.NotEqual(SimilarityBoost, snapshot.SimilarityBoost) &&
                                  !FloatingPointHelper.NotEqual(Style, snapshot.Style) &&
                                  SpeakerBoost == snapshot.SpeakerBoost;

                if (!dataMatches) return true;

                // A changed voice only counts for audio that already exists in the project
                if (CurrentProjectAudio is { IsNew: false } && SelectedVoice != null && SelectedVoice.Voice.Id != snapshot.VoiceId)
                    return true;

                // Treat TurboV2_5 and FlashV2_5 as the same model for dirty detection purposes
                return TurboToFlash(SelectedModel?.Id) != TurboToFlash(snapshot.ModelId);
            }
        }

        #endregion

        #region Commands

        public ICommand MoreVoicesCommand { get; }
        public ICommand AddFromSlideNotesCommand { get; }
        public ICommand LearnMoreAboutModelsCommand { get; }

        #endregion

        #region Lifecycle

        /// <summary>
        /// Reports only that the voice dropdown opened, tagged with this tab's dropdown name and
        /// location.
        /// </summary>
        public void DropdownOpened() => TrackAnalytics("Dropdown Opened", AnalyticsHelper.EmptyProperties
            .SetItem("dropdown_name", DropdownName).SetItem("dropdown_location", DropdownLocation));

        public override void Dispose()
        {
            // Cancelling first makes a pending language check stop at its cancellation test
            // instead of updating a disposed view model.
            displayLanguageCheckCts?.Cancel();
            displayLanguageCheckCts?.Dispose();
            displayLanguageCheckCts = null;

            base.Dispose();
            VoicesManager.VoicesLoaded -= OnVoicesLoaded;
            VoicesManager.FavoritesChanged -= OnVoiceFavoritesChanged;
            VoicesManager.RecentVoicesChanged -= OnRecentVoicesChanged;
            // Matches the subscription made in Initialize.
            ProjectAudios.CollectionChanged -= OnProjectAudiosCollectionChanged;
        }

        public override void Initialize()
        {
            // Initialize can be reached after Dispose; the guard keeps it from re-subscribing or
            // starting a language check.
            if (IsDisposed) return;

            // The dropdown must be filled first, because SetEverything selects the voice by
            // looking up an item in Items.
            FillVoicesComboBox();

            // The last generation's voice, model and settings are reused as a starting point.
            var lastGenerationData = latestAiAudioGenerationDataProvider.GetLatest<AiAudioTtsGenerationData>();
            if (lastGenerationData == null)
            {
                ResetSettings();
            }
            else
            {
                SetEverything(lastGenerationData);
                // Text is cleared so a new session does not start with the previous script.
                Text = string.Empty;
                sourceChecksum = null; // set by SetEverything above, might contain old data otherwise
                localizedText = null;
            }

            base.Initialize();

            // Subscribed only after the base initialization, so the dropdown is rebuilt only for
            // later collection changes.
            ProjectAudios.CollectionChanged += OnProjectAudiosCollectionChanged;

            if (CanCheckIfLanguageIsSupported) CheckIfDisplayLanguageIsSupported();
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Audio that is not an AiTextToSpeech, or that has no TTS data, yields null, and
        /// SetEverything then leaves the fields unchanged.
        /// </summary>
        public override void RestoreSettings(GenerableAudio audio) => SetEverything((audio as AiTextToSpeech)?.GenerationData as AiAudioTtsGenerationData);

        protected override void OnProjectAudioSelected()
        {
            // Expands the voice group holding the selected audio so the selected item is visible
            // in the grouped list.
            if (CurrentProjectAudio is TtsProjectAudio ttsProjectAudio && ttsProjectAudio.VoiceGroup is not null)
                ttsProjectAudio.VoiceGroup.IsExpanded = true; // Expand the group that contains this audio file
        }

        protected override AiAudioTtsGenerationData GetGenerationDataFromFields(bool clearText)
        {
            // With clearText the text is empty; otherwise a null Text is stored as an empty
            // string. The voice and model ids can still be null.
            var t = clearText ? string.Empty : Text ?? string.Empty;
            return new AiAudioTtsGenerationData(t, GenerateClosedCaptions, Stability, Speed, SimilarityBoost,
                Style, SpeakerBoost, SelectedVoice?.Voice.Id, SelectedModel?.Id, SelectedVoice?.Voice.PublicVoiceId,
                SelectedVoice?.Voice.PublicOwnerId, SelectedVoice?.Voice.PublicVoiceName, sourceChecksum, localizedText);
        }

        protected override void PopulateFields()
        {
            // Loads the selected audio's stored settings first; the steps below can only replace
            // the text.
            SetEverything(CurrentProjectAudio?.GenerationData as AiAudioTtsGenerationData);

            if (!Features.Localization.IsAvailable()) return;

            
            var project = StorylineContext.Project;
            // Only a multi-language project that is not showing its primary language gets text in
            // another language.
            if (project is not { IsMultiLanguageProject: true } || project.Languages.IsDisplayingPrimaryLanguage()) return;
            
            // When the text for the display language is empty, the stored text stays.
            var displayLanguageText = GetSynthesizedTextForDisplayLanguage(CurrentProjectAudio?.Target, project.Languages.DisplayLanguage);

            if (!string.IsNullOrEmpty(displayLanguageText))
                Text = (SelectedModel ?? TtsModel.Default).ResolveText(displayLanguageText);
        }

        protected override void AlignSnapshotWithPopulatedFields()
        {
            // After PopulateFields swaps in display-language text, the snapshot takes the same
            // text, so that swap alone does not make IsDirty true.
            if (snapshotData is AiAudioTtsGenerationData snapshot && snapshot.Text != Text)
                snapshotData = snapshot.WithText(Text);
        }

        protected override ProjectAudio GetProjectAudio(IShape shape)
        {
            // The TTS data sits on Asset for sounds and markers, but on AudioAsset.Asset for
            // 360-degree media markers. Any other shape, or one without TTS data, gets no voice
            // and therefore a null group.
            var voice = shape switch
            {
                IAiSound { Asset.GenerationData: AiAudioTtsGenerationData g1 } => VoicesManager.FindVoice(g1),
                IMarkerShape { Asset.GenerationData: AiAudioTtsGenerationData g2 } => VoicesManager.FindVoice(g2),
                IThreeSixtyDegreeMediaMarker { AudioAsset.Asset.GenerationData: AiAudioTtsGenerationData g3 } => VoicesManager.FindVoice(g3),
                _ => null
            };

            var group = GetOrCreateGroup(voice);
            return TtsProjectAudio.Create(shape, group, projectNavigator, TrackInProjectContentPreviewed);
        }

        protected override void UpdateProjectAudio(ProjectAudio projectAudio, IShape shape)
        {
            // The base update runs first, and only TTS project audios are regrouped afterwards.
            base.UpdateProjectAudio(projectAudio, shape);

            if (projectAudio is not TtsProjectAudio tpa) return;

            // Uses the same two data locations as GetProjectAudio; the cast gives null for non-TTS
            // data.
            var voiceData = (shape is IThreeSixtyDegreeMediaMarker marker
                ? marker.AudioAsset?.Asset?.GenerationData
                : shape.Asset?.GenerationData) as AiAudioTtsGenerationData;

            // Walk this file up to which voice owns it after we may have updated
            var foundVoice = VoicesManager.FindVoice(voiceData);
            tpa.VoiceGroup = GetOrCreateGroup(foundVoice);

            // The shape's voice may change which voices count as in the project, so the dropdown
            // and the grouped view are both rebuilt.
            FillVoicesComboBox();
            ProjectAudiosView?.Refresh();
        }
        
        /// <summary>
        /// Default values for a fresh form. Text, voice and search term are not touched.
        /// </summary>
        protected override void ResetSettings()
        {
            SelectedModel = defaultModel;
            Stability = 0.5;
            Speed = 1;
            SimilarityBoost = 1;
            Style = 0;
            SpeakerBoost = true;
            GenerateClosedCaptions = true;
        }

        protected override void SetSpecificOptions(AiAudioDialogLaunchOptions options)
        {
            // Leaves the caption option as it is when the launch options do not specify it.
            if (options.GenerateCaptions is not null) GenerateClosedCaptions = options.GenerateCaptions.Value;
            
            // If we are launched with text, it means the user select a project audio tts with markers to edit.
            // Set the text and clear the shape, because we have to overwrite all the shapes has the markers are no longer needed.
            if (!string.IsNullOrWhiteSpace(options.InitialText))
            {
                // Goes through ResolveText before OnNew starts the new generation.
                Text = (SelectedModel ?? TtsModel.Default).ResolveText(options.InitialText);

                // When the text is specified, it means the user is building another language, so this is a new generation.
                OnNew();
            }
        }

        protected override async Task<List<GenerableAudio>> GenerateAsync(CancellationToken cancellationToken)
        {
            // Quietly returns no audio when the inputs are incomplete. It also protects the
            // non-null uses of SelectedVoice and SelectedModel below.
            if (!HasValidGenerationInputs)
                return new List<GenerableAudio>();

            // A previous voice-not-found warning is cleared once a generation starts with a valid
            // voice.
            VoiceNotFoundWarning = null;

            var generationData = new AiAudioTtsGenerationData(Text, GenerateClosedCaptions, Stability,
                Speed, SimilarityBoost, Style, SpeakerBoost, SelectedVoice.Voice.Id,
                SelectedModel.Id, SelectedVoice.Voice.PublicVoiceId, SelectedVoice.Voice.PublicOwnerId,
                SelectedVoice.Voice.PublicVoiceName, sourceChecksum, localizedText);

            var textToSpeech = new AiTextToSpeech(this, generateAttempt, SelectedVoice.Voice, SelectedModel, generationData, aiConnect);
            // The newest generation goes first; StoppedGenerating relies on that by removing index
            // 0.
            GeneratedAudios.Insert(0, textToSpeech);

            // Recorded before the request runs, so an attempt that is later cancelled still counts
            // as a recent use of the voice.
            VoicesManager.AddRecentVoice(SelectedVoice.Voice); // Track the voice usage

            analyticsReporter.IncrementPromptCount();

            TrackAnalytics(
                "AI Prompt Submitted",
                analyticsReporter.GetPromptAnalytics(AnalyticsPromptType));

            // Resumes on the captured context, because the code below changes bound collections
            // and properties.
            await textToSpeech.GenerateAsync(cancellationToken).ConfigureAwait(true);

            // A cancelled run returns no audio and sends no response analytics; the cancellation
            // event comes from StoppedGenerating.
            if (cancellationToken.IsCancellationRequested)
                return new List<GenerableAudio>();

            TrackAnalytics(
                "AI Response Generated",
                GetResponseAnalytics().Merge(GetPromptAnalytics()));

            textToSpeech.SelectWithoutPlaying();
            // Adding the result to the media library can change which voices are in the project,
            // so the dropdown is rebuilt.
            textToSpeech.OnAddToMediaLibrary += (_, _) => FillVoicesComboBox();

            return new List<GenerableAudio> { textToSpeech };
        }

        protected override void FillRequestProperties(Dictionary<string, object> properties)
        {
            // The voice adds its own keys first. The settings below use Add, which throws if one
            // of these keys is already in the dictionary.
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
            TrackAnalytics(
                "AI Response Cancelled",
                GetResponseAnalytics().Merge(GetPromptAnalytics()));

            // Removes the entry GenerateAsync inserted at the front. When nothing was inserted,
            // nothing is removed.
            if (GeneratedAudios.Count > 0) GeneratedAudios.RemoveAt(0);
        }

        #endregion

        #region Voice Management

        internal override void UseVoice(VoiceBase voice)
        {
            // Only account voices can be listed in the dropdown; other voice kinds are ignored.
            if (voice is not AccountVoice accountVoice) return;
            FillVoicesComboBox(accountVoice.Id);
        }

        /// <summary>
        /// Rebuilds the dropdown in this order: Recent, Used in this project, Favorites, then
        /// VoicesManager.ZaldarenVoices. Each section gets its header only when it has entries. A
        /// voice can appear in several sections as separate items.
        /// </summary>
        internal void FillVoicesComboBox(string voiceIdToSelect = null)
        {
            // An explicit id wins; otherwise the current selection is kept by id across the
            // rebuild.
            var selectedVoiceId = voiceIdToSelect ?? SelectedVoice?.Voice.Id;

            var newItems = new List<ComboBoxItemBase>();
            // Refreshed before IsInProject is read below, so the in-project section matches the
            // current project.
            VoicesManager.RefreshIsInProject();

            recentItems = VoicesManager.RecentVoices.Select(v => new VoiceComboBoxItem(v)).ToList();
            if (recentItems.Count > 0)
            {
                newItems.Add(recentHeader);
                newItems.AddRange(recentItems);
            }

            if (VoicesManager.AllVoices.Any(v => v.IsInProject))
            {
                newItems.Add(usedInThisProjectHeader);
                foreach (var voice in VoicesManager.AllVoices.Where(v => v.IsInProject).OrderBy(v => v.Name))
                    newItems.Add(new VoiceComboBoxItem(voice));
            }

            if (VoicesManager.FavoriteVoices.Any(v => v.IsFavorite))
            {
                newItems.Add(favoritesHeader);
                foreach (var voice in VoicesManager.FavoriteVoices.Where(v => v.IsFavorite).OrderBy(v => v.Name))
                    newItems.Add(new VoiceComboBoxItem(voice));
            }

            // Favorite voices are left out here because they already appear under Favorites.
            var zaldarenVoices = VoicesManager.ZaldarenVoices
                .Where(v => !v.IsFavorite)
                .OrderBy(v => v.Name)
                .ToList();

            if (zaldarenVoices.Count > 0)
            {
                newItems.Add(zaldarenVoicesHeader);
                foreach (var voice in zaldarenVoices)
                    newItems.Add(new VoiceComboBoxItem(voice, true));
            }

            Items = newItems;
            // Re-applies the current search term to the new items and headers.
            Filter();

            // Picks the first item with the id, which is the Recent entry when the voice is also
            // listed lower. If the voice is gone, the selection becomes null.
            SelectedVoice = Items.OfType<VoiceComboBoxItem>().FirstOrDefault(v => v.Voice.Id == selectedVoiceId);
            // Raised again so the combo box rebinds to an item from the new list even when
            // SetField raised nothing.
            NotifyPropertyChanged(nameof(SelectedVoice));
        }

        private VoiceGroup GetOrCreateGroup(AccountVoice voice)
        {
            // Audio without a resolvable voice gets no group.
            if (voice is null) return null;

            if (voiceGroups.TryGetValue(voice.Id, out var existing))
            {
                // Ensure the existing group reflects the latest voice info
                existing.Voice = voice;
                return existing;
            }

            var group = new VoiceGroup(voice);
            voiceGroups[voice.Id] = group;
            return group;
        }

        private void OnProjectAudiosCollectionChanged(object sender, EventArgs args) => FillVoicesComboBox();

        private void SetEverything(AiAudioTtsGenerationData generationData)
        {
            // Null data leaves every field unchanged.
            if (generationData == null) return;
            // Depends on Items being filled beforehand; otherwise the voice-not-found warning is
            // raised.
            SelectVoice(generationData);

            Text = generationData.Text;
            GenerateClosedCaptions = generationData.GenerateClosedCaptions;
            Stability = generationData.Stability;
            Speed = generationData.Speed;
            SimilarityBoost = generationData.SimilarityBoost;
            Style = generationData.Style;
            SpeakerBoost = generationData.SpeakerBoost;
            sourceChecksum = generationData.SourceChecksum;
            localizedText = generationData.LocalizedText;

            // Treat turbo_v2_5 as flash_v2_5 — old assets stored the old ID
            var modelId = TurboToFlash(generationData.ModelId);
            // Falls back to the first model when the stored id is unknown, and to null when there
            // are no models. Since the model is set last, its limits apply to the text and
            // stability just restored.
            SelectedModel = Models?.Find(m => m.Id == modelId) ?? Models?.FirstOrDefault();
        }

        private void OnVoiceFavoritesChanged(object sender, EventArgs e) => FillVoicesComboBox();
        private void OnRecentVoicesChanged(object sender, EventArgs e) => FillVoicesComboBox();

        private void OnVoicesLoaded(object sender, EventArgs e)
        {
            // Voices may load after the project audios were built, so the dropdown, the voice
            // groups and the selection are all resolved again.
            FillVoicesComboBox();

            // We need to rewalk voices on each project audio
            foreach (var projectAudio in ProjectAudios.OfType<TtsProjectAudio>())
            {
                var foundVoice = VoicesManager.FindVoice(projectAudio.GenerationData as AiAudioTtsGenerationData);
                projectAudio.VoiceGroup = GetOrCreateGroup(foundVoice);
            }

            // Retries the selection when there is none yet or the voice had been reported missing,
            // now that the full voice list is available.
            if (SelectedVoice == null || VoiceNotFound) SelectVoice(CurrentProjectAudio?.GenerationData as AiAudioTtsGenerationData);

            // Refresh the view after all audios were updated
            ProjectAudiosView?.Refresh();

            // Forces the selected audio to reload after the refreshed voice data is in place.
            SelectedAudio?.ForceReload();
        }


        /// <summary>
        /// Resolves stored generation data to a dropdown item. The warning is shown only when an id
        /// was stored and no matching item exists.
        /// </summary>
        private void SelectVoice(AiAudioTtsGenerationData generationData)
        {
            if (generationData == null) return;

            VoiceNotFoundWarning = null;

            // Data with neither id clears the selection without any warning.
            if (string.IsNullOrEmpty(generationData.VoiceId) && string.IsNullOrEmpty(generationData.PublicVoiceId))
            {
                SelectedVoice = null;
                return;
            }

            // The account voice id is tried first; the public voice id is the fallback, used only
            // when one was stored.
            var voice = VoicesManager.AllVoices.FirstOrDefault(v => v.Id == generationData.VoiceId) ??
                        (string.IsNullOrEmpty(generationData.PublicVoiceId)
                            ? null
                            : VoicesManager.AllVoices.FirstOrDefault(v => v.PublicVoiceId == generationData.PublicVoiceId));

            // A voice found in AllVoices still counts as not found unless Items has an item for
            // it.
            var item = Items?.OfType<VoiceComboBoxItem>().FirstOrDefault(i => i.Voice.Id == voice?.Id);
            if (item == null)
            {
                SelectedVoice = null;
                VoiceNotFoundWarning = Resources.AiVoiceNotFoundWarning;
            }
            else
                SelectedVoice = item;
        }

        #endregion

        #region Models

        /// <summary>
        /// Starts from TtsModel.Default, then prefers the model of the most recently added TTS
        /// asset in the project when that model is still offered.
        /// </summary>
        private void SetupModels()
        {
            Models = ttsModels.Models.ToList();
            defaultModel = TtsModel.Default;
            SelectedModel = defaultModel;

            var lastTtsAsset = ProjectProvider.Current.Assets
                .Where(a => a.GenerationData is AiAudioTtsGenerationData)
                .OrderBy(a => a.DateAdded)
                .LastOrDefault();

            if (lastTtsAsset != null)
            {
                // Treat turbo_v2_5 as flash_v2_5 — old assets stored the old ID, and TurboV2_5 is deprecated
                var modelId = TurboToFlash((lastTtsAsset.GenerationData as AiAudioTtsGenerationData)?.ModelId);
                // An unknown stored model id keeps the default.
                if (Models.Find(m => m.Id == modelId) is { } match)
                    SelectedModel = match;
            }
        }

        #endregion

        #region Language Support

        /// <summary>
        /// The display language can only differ from the primary language in a multi-language
        /// project; otherwise no check is needed.
        /// </summary>
        private static bool CanCheckIfLanguageIsSupported => ProjectProvider.Current.IsMultiLanguageProject;

        private void CheckIfDisplayLanguageIsSupported()
        {
            // Any earlier check is cancelled before a new one starts, so at most one result is
            // applied.
            displayLanguageCheckCts?.Cancel();
            displayLanguageCheckCts?.Dispose();
            displayLanguageCheckCts = new CancellationTokenSource();

            // The source is captured locally so the finally block can tell whether this run still
            // owns the field.
            var cts = displayLanguageCheckCts;
            var cancellationToken = cts.Token;

            Zaldaren.JoinableTaskExtensions.Forget(jtf.RunAsync(
                async () =>
                {
                    try
                    {
                        var displayLanguage = ProjectProvider.Current.Languages.DisplayLanguage;
                        var supportedModels = await ttsModels.GetModelsForLanguageAsync(
                                displayLanguage,
                                cancellationToken)
                            .ConfigureAwait(true);

                        // Skips the update when the view model was disposed while the request was
                        // in flight.
                        if (cancellationToken.IsCancellationRequested || IsDisposed) return;

                        // No supporting model means generation is blocked and the
                        // unsupported-language banner is shown.
                        if (supportedModels.Length == 0)
                        {
                            IsDisplayLanguageSupported = false;
                        }
                        else
                        {
                            // Prunes the list in place to models whose ids the service returned.
                            // For example, if the list is [A, B, C] and the service returns [B],
                            // only B remains.
                            Models.RemoveAll(m => supportedModels.All(supportedModel => supportedModel.Id != m.Id));

                            // When the selected model was removed, the first remaining one is
                            // selected, which re-applies its limits.
                            if (!Models.Contains(SelectedModel))
                                SelectedModel = Models.FirstOrDefault();

                            NotifyPropertiesChanged(nameof(Models));
                        }
                    }
                    catch (OperationCanceledException)
                    {
                        // Ignore cancellation
                    }
                    finally
                    {
                        // A newer check may have replaced the field; in that case its source is
                        // left for that check to dispose.
                        if (ReferenceEquals(displayLanguageCheckCts, cts))
                        {
                            displayLanguageCheckCts?.Dispose();
                            displayLanguageCheckCts = null;
                        }
                    }
                }),
                nameof(CheckIfDisplayLanguageIsSupported));
        }

        #endregion

        #region Validation & Commands

        private void AddFromSlideNotes()
        {
            // Does nothing when the current slide has no notes.
            var notes = ProjectProvider.CurrentSlide?.Note;
            if (string.IsNullOrEmpty(notes)) return;

            // Notes are reduced to plain text and passed through the model's ResolveText, then
            // replace the whole current Text.
            var plainSlideNotes = TextEditor.GetPlainText(notes);
            var resolvedText = (SelectedModel ?? TtsModel.Default).ResolveText(plainSlideNotes);

            Text = resolvedText;

            var analytics = GetCommonAnalyticsProperties();
            Instances.Analytics.Track("ai-audio-generation-copy-from-slide-notes", analytics);
        }

        /// <summary>
        /// The same conditions as CanGenerate except IsGenerating, used by GenerateAsync before it
        /// reads SelectedVoice and SelectedModel.
        /// </summary>
        protected override bool HasValidGenerationInputs =>
            !string.IsNullOrWhiteSpace(Text) &&
            SelectedVoice?.Voice is { IsExpired: false } &&
            SelectedModel != null &&
            IsDisplayLanguageSupported;

        #endregion

        #region Filter

        private void Filter()
        {
            // Before the first fill there is nothing to filter.
            if (Items == null) return;

            var voiceItems = Items.OfType<VoiceComboBoxItem>().ToList();

            // Visibility is decided by the voice's own IsSearchMatch with the current term.
            foreach (var voice in voiceItems)
                voice.IsVisible = voice.Voice.IsSearchMatch(searchTerm);

            // Each header is shown only while at least one visible item belongs to its section, so
            // a search with no matches hides every header.
            var hasVisibleUsedInProject = voiceItems.Any(v => v.IsVisible && v.Voice.IsInProject);
            usedInThisProjectHeader.IsVisible = hasVisibleUsedInProject;

            var hasVisibleRecent = recentItems.Any(v => v.IsVisible);
            recentHeader.IsVisible = hasVisibleRecent;

            var hasVisibleFavorites = voiceItems.Any(v => v.IsVisible && v.Voice.IsFavorite);
            favoritesHeader.IsVisible = hasVisibleFavorites;

            // Mirrors the ZaldarenVoices section, which leaves favorite voices out.
            var hasVisibleZaldaren = voiceItems.Any(v => v.IsVisible && v.Voice.Type == AccountVoiceType.Zaldaren && !v.Voice.IsFavorite);
            zaldarenVoicesHeader.IsVisible = hasVisibleZaldaren;
        }

        #endregion

        #region Analytics

        private IDictionary<string, object> GetPromptAnalytics() => analyticsReporter.GetPromptAnalytics(AnalyticsPromptType);
        /// <summary>
        /// Response analytics always report one generated result for this task type.
        /// </summary>
        private IDictionary<string, object> GetResponseAnalytics() => analyticsReporter.GetResponseAnalytics(AnalyticsResponseType, 1, AnalyticsTaskType);
        /// <summary>
        /// Search events use this tab's voice-dropdown search location.
        /// </summary>
        private IDictionary<string, object> GetSearchAnalytics(string locationKey) => analyticsReporter.GetSearchAnalytics(locationKey, SearchLocation);

        #endregion

        #region Warnings

        private void ApplySelectedModelLimits()
        {
            // With no model there are no limits to apply.
            if (SelectedModel is null) return;

            // Both values are replaced by whatever the model resolves, so switching models can
            // change text and stability the user already entered.
            Text = SelectedModel.ResolveText(Text);
            Stability = SelectedModel.ResolveStability(Stability);
        }

        #endregion

        #region Model Migration

        // Treat turbo_v2_5 as the equivalent low-latency v2.5 model for dirty detection/restore.
        // Historical assets may store the old ID, but the Turbo option itself is deprecated.
        private static string TurboToFlash(string modelId) => modelId == "eleven_turbo_v2_5" ? "eleven_flash_v2_5" : modelId;

        /// <summary>
        /// Sent each time the display language is marked unsupported, with the project's id, its
        /// display and primary language names, and its localization project id.
        /// </summary>
        private static void SendAnalytics()
        {
            var project = ProjectProvider.Current;
            Instances.Analytics.Track("ai-tts-unsupported-language", new Dictionary<string, object>
            {
                { "project-id", project.Guid.ToString() },
                { "project-display-language", project.Languages?.DisplayLanguage.Name },
                { "project-primary-language", project.Languages?.PrimaryLanguage.Name },
                { "localization-project-id", project.LocalizationProjectId }
            });
        }

        #endregion
    }
}
