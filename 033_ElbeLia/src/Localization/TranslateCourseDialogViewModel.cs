/*
 * Backs a course translation dialog: the author picks a source language, target languages and a
 * formality, while the view model tracks glossary availability, Nova Credits gating and an AI
 * caption banner. The constructor starts from the project's primary language, builds a sorted
 * source list, and builds a target view from the translation language map. Choosing or clearing a
 * source rebuilds that target view and empties the selections. Selections are matched by language
 * code, so the duplicate "recently used" copies and their originals count as one language.
 * ApplyNovaCreditGateResult must run before the caption banner can appear. Analytics events reuse
 * a per-banner instance id, so Shown and Clicked events pair up.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using Zaldaren.Collections.Generic;
using Zaldaren.Configuration;
using Zaldaren.Configuration.Subscriptions;
using Zaldaren.Configuration.Internal;
using Zaldaren.Design;
using Zaldaren.Design.Localization.ViewModel;
using Zaldaren.Design.Localization.NovaCredits;
using Zaldaren.IO;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Facade;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Model.BillingDecision;
using Zaldaren.Translation;
using Zaldaren.Wpf;
using Zaldaren.Wpf.View;
using Zaldaren;

namespace ElbeLia.Localization;

public sealed class TranslateCourseDialogViewModel : TranslationSettingsBaseViewModel
{
    /// <summary>
    /// Supplies the cancel label and the two placeholder brushes used by
    /// TargetLanguagesPlaceholderTextForeground.
    /// </summary>
    private readonly StorylineStyleResources styleResources = new();
    private readonly ITranslationLanguageMap translationLanguageMap;
    private readonly ILanguages languages;
    private readonly IProjectCaptionCountProvider captionCountProvider;
    /// <summary>
    /// Snapshot of the project's translated languages, taken as the last step of the constructor;
    /// TranslationGlossariesEnabled compares it against the current target selections.
    /// </summary>
    private readonly List<ILanguage> existingTranslations;
    /// <summary>
    /// Chosen once, from the trial status at construction. The same id builds the tracked URL and
    /// opens the link, so the logged destination matches the page that opens.
    /// </summary>
    private readonly InProductContentId addNovaCreditsContentId = Zaldaren.ThreeSixty.Facade.Factory.IsUserInThreeSixtyTrial
        ? InProductContentId.NinjaAddCreditsFromBelowToContinueLocalizingWithNovaCreditsNewMsspAuthorTrial
        : InProductContentId.NinjaAddCreditsFromBelowToContinueLocalizingWithNovaCreditsNewMsspAuthorNonTrial;
    /// <summary>
    /// Uses the invariant culture so analytics receives the same CTA text whatever the UI language
    /// is.
    /// </summary>
    private readonly string addNovaCreditsTextInvariant = Zaldaren.Design.Properties.Resources.ResourceManager.GetString("LocalizationNovaCreditsAddToContinue", CultureInfo.InvariantCulture);
    private readonly IStandardAnalytics standardAnalytics;
    private readonly ISession session;
    private readonly ILocalizationTestOverrideRegistry overrideRegistry;
    private readonly ISettingPersistence settingPersistence;
    /// <summary>
    /// Stays Guid.Empty until TrackAddNovaCreditsShown first runs. After that it is reused by the
    /// click event, so both events share one id.
    /// </summary>
    private Guid addNovaCreditsInstanceId;
    /// <summary>
    /// Stays Guid.Empty until the caption banner is first tracked as shown.
    /// TrackAiCaptionBannerAction reuses it for clicks.
    /// </summary>
    private Guid aiCaptionBannerInstanceId;
    /// <summary>
    /// Set only by ApplyNovaCreditGateResult; until then IsAiCaptionBannerShowing is false whatever
    /// the other conditions are.
    /// </summary>
    private bool novaCreditGateAnswered;
    /// <summary>
    /// Null until AnyUncaptionedMedia first reads it. After that the provider is not asked again.
    /// </summary>
    private bool? anyUncaptionedMedia;
    private bool aiCaptionBannerDismissed;
    /// <summary>
    /// Copies of the target items whose codes are recently used, flagged RecentlyUsed. They are
    /// rebuilt each time SetTargetLanguagesViewSource runs and sit alongside the originals in the
    /// target view.
    /// </summary>
    private IEnumerable<SelectableTranslatableLanguageItem> recentTargetLanguageItems;
    private ObservableCollection<Zaldaren.Translation.ITranslatableLanguageItem> targetLanguageItemSelections;

    /// <summary>
    /// An empty or whitespace value means TargetLanguagesFilter lets every item through.
    /// </summary>
    private string targetLanguagesSearchText = string.Empty;

    /// <summary>
    /// The initial true is replaced in the constructor by whether the primary language was found
    /// among the translatable sources.
    /// </summary>
    private readonly bool sourceLanguageTranslatable = true;

    /// <summary>
    /// Raised with short analytics-style names ("source_language", "target_languages", "formality")
    /// rather than property names, separately from the normal PropertyChanged notifications.
    /// </summary>
    public event PropertyChangedEventHandler TrackedPropertyChanged;

    /// <summary>
    /// Lazily cached: <c>true</c> when the project has at least one uncaptioned primary media item.
    /// </summary>
    private bool? AnyUncaptionedMedia => anyUncaptionedMedia ??= captionCountProvider.AnyUncaptionedPrimaryMedia();

    // The banner shows once the gate has been answered, no Nova Credits banner is showing,
    // the feature is available, the project has uncaptioned media and the author hasn't dismissed it.
    public bool IsAiCaptionBannerShowing =>
        novaCreditGateAnswered
        && !NovaCreditBannerShowing
        && Features.AutoGenerateCaptionsNewPrompts.IsAvailable()
        && AnyUncaptionedMedia == true
        && !AiCaptionBannerDismissed;

    /// <summary>
    /// The question prompt, shown while <see cref="IsAiCaptionBannerShowing"/> is true and the
    /// author has the AI Assistant subscription feature.
    /// </summary>
    public bool PromptToCaptionMediaMessageShowing =>
        IsAiCaptionBannerShowing && Features.AiAssistantSubscription.IsAvailable();

    /// <summary>
    /// The informational prompt, shown while <see cref="IsAiCaptionBannerShowing"/> is true and the
    /// author doesn't have the AI Assistant subscription feature.
    /// </summary>
    public bool UncaptionedMediaInformationalMessageShowing =>
        IsAiCaptionBannerShowing && !Features.AiAssistantSubscription.IsAvailable();

    /// <summary>
    /// True once the author dismisses the caption banner.
    /// </summary>
    public bool AiCaptionBannerDismissed
    {
        get => aiCaptionBannerDismissed;
        set
        {
            // Returning on an unchanged value skips four redundant notifications.
            if (aiCaptionBannerDismissed == value) return;

            aiCaptionBannerDismissed = value;
            NotifyPropertyChanged(nameof(AiCaptionBannerDismissed));
            // The three computed banner properties all read this flag, so bindings to them must be
            // told as well.
            NotifyPropertyChanged(nameof(IsAiCaptionBannerShowing));
            NotifyPropertyChanged(nameof(PromptToCaptionMediaMessageShowing));
            NotifyPropertyChanged(nameof(UncaptionedMediaInformationalMessageShowing));
        }
    }

    /// <summary>
    /// Each property read returns a new Command wrapping the matching handler.
    /// </summary>
    public ICommand NoAiCaptionsCommand => new Command(NoAiCaptionsCommandExecute);
    public ICommand YesAiCaptionsCommand => new Command(YesAiCaptionsCommandExecute);
    public ICommand UndoAiCaptionsCommand => new Command(UndoAiCaptionsCommandExecute);
    private void NoAiCaptionsCommandExecute()
    {
        // Tracking comes before the dismissal: the action tracker first calls
        // TrackAiCaptionBannerShown, which does nothing once the banner is hidden. Reversing the
        // order could leave the click without a shown event or an instance id.
        TrackAiCaptionBannerAction("decline_captions");
        AiCaptionBannerDismissed = true;
    }

    private void YesAiCaptionsCommandExecute()
    {
        // AiCaptionsEnabled is not part of IsAiCaptionBannerShowing, so opting in keeps the banner
        // visible and the undo command stays reachable.
        AiCaptionsEnabled = true;
        TrackAiCaptionBannerAction("generate_captions");
    }

    private void UndoAiCaptionsCommandExecute()
    {
        // Reverts the opt-in. The banner stays up, and the action is still tracked under the same
        // instance id.
        AiCaptionsEnabled = false;
        TrackAiCaptionBannerAction("undo_generate_captions");
    }

    /// <summary>
    /// True when the author has opted this translation into AI caption generation.
    /// </summary>
    public bool AiCaptionsEnabled
    {
        get => aiCaptionsEnabled;
        set
        {
            // An unchanged value raises no notification.
            if (aiCaptionsEnabled == value) return;

            aiCaptionsEnabled = value;
            NotifyPropertyChanged(nameof(AiCaptionsEnabled));
        }
    }

    private bool aiCaptionsEnabled;

    /// <summary>
    /// Replaced as a whole by SetTargetLanguagesViewSource whenever the source language changes or
    /// is cleared, so callers must notify bindings after that.
    /// </summary>
    public CollectionView TargetLanguages { get; set; }

    /// <summary>
    /// Assigned once, in the constructor, from the possibly filtered source language list.
    /// </summary>
    public ListCollectionView SourceLanguages { get; init; }

    private bool isTargetLanguageSearchActive;

    public bool IsTargetLanguageSearchActive
    {
        get => isTargetLanguageSearchActive;
        // Only TargetLanguageSearchTextUpdated changes this flag, and it does so after adjusting
        // the grouping.
        private set => SetField(ref isTargetLanguageSearchActive, value);
    }

    public bool CanSubmit
    {
        get
        {
            // A Nova Credits block wins over every other condition.
            if (IsBlockedByNovaCredits) return false;

            // Needs a non-empty selection, a chosen source, and enough credits (-1 means
            // unlimited). For example, CreditsRemaining 2 with 3 targets gives false; -1 with 3
            // targets gives true.
            return TargetLanguageItemSelections is not null
                   && TargetLanguageItemSelections.Any()
                   && SourceLanguageItemSelection is not null
                   && (CreditsRemaining == -1 || CreditsRemaining >= TargetLanguageItemSelections.Count);
        }
    }

    public bool NewVisionLighthouseEnabled => Features.NewVisionLighthouse.IsAvailable();

    public string CancelButtonText
    {
        get
        {
            // The Close resource is upper-cased in the current culture when the feature is on;
            // otherwise the style resource's cancel text is used.
            if (NewVisionLighthouseEnabled) return Properties.Resources.Close.ToUpper(CultureInfo.CurrentCulture);
            return styleResources.CancelText;
        }
    }

    /// <summary>
    /// Set in the constructor: true when the (possibly narrowed) source list has at least one
    /// entry.
    /// </summary>
    public bool CanDropDownSourceLanguages { get; }

    /// <summary>
    /// Always true for a single-language project. For a multi-language project it is true only
    /// while no source is selected.
    /// </summary>
    public bool NeedsSourceLanguage =>
        !ProjectProvider.Current.IsMultiLanguageProject || SourceLanguageItemSelection == null;

    public Zaldaren.Translation.ITranslatableLanguageItem SourceLanguageItemSelection
    {
        get => sourceLanguageItemSelection;
        set
        {
            if (sourceLanguageItemSelection == value) return;
            // A null value is ignored here; clearing the source goes through ClearSourceSelection,
            // which writes the field directly.
            if (value == null) return;
            sourceLanguageItemSelection = value;

            // Rebuilds the target view for the new source, because the map gives each source code
            // its own target list.
            SetTargetLanguagesViewSource(sourceLanguageItemSelection.Code);

            // Targets chosen for the old source are dropped. During construction the collection is
            // still null here, so the null-conditional skips the call. Otherwise Clear raises
            // CollectionChanged, which recomputes formality and submit state.
            TargetLanguageItemSelections?.Clear();
            // Written to the field rather than the property, so the setter's per-item add/remove
            // loop doesn't run on the freshly emptied selection.
            recentlyUsedTargetsSelected = false;
            NotifyPropertyChanged(nameof(SourceLanguageString));
            NotifyPropertyChanged(nameof(IsSourceLanguageSupported));
            NotifyPropertyChanged(nameof(TargetLanguagesText));
            NotifyPropertyChanged(nameof(TargetLanguagesPlaceholderText));
            NotifyPropertyChanged(nameof(TargetLanguagesPlaceholderTextForeground));
            NotifyPropertyChanged(nameof(TargetLanguages));
            NotifyPropertyChanged(nameof(RecentlyUsedTargetsSelected));
            NotifyPropertyChanged(nameof(CanSubmit));
            TrackedPropertyChanged?.Invoke(this, new PropertyChangedEventArgs("source_language"));
            // Applies the current search filter to the newly built view.
            TargetLanguages.Refresh();
        }
    }

    // -1 means the credits are unlimited.
    public int CreditsRemaining { get; init; }

    /// <summary>
    /// Null unless the last gate decision was ProceedWithNotice or Blocked.
    /// </summary>
    public NovaCreditBannerViewModel NovaCreditBanner { get; private set; }

    public bool IsBlockedByNovaCredits { get; private set; }

    // True when the fetched billing decision says the translation is paid with Nova Credits.
    public bool TranslationConsumesCredits { get; private set; }

    // Post-localization banner: confirms how many Nova Credits a completed translation used and how
    // many remain.
    public NovaCreditsUsageBannerViewModel NovaCreditsUsageBanner { get; private set; }

    // True while either Nova Credits banner is showing. The caption banner only shows when neither is.
    private bool NovaCreditBannerShowing => NovaCreditBanner != null || NovaCreditsUsageBanner != null;

    /// <summary>
    /// Converts a credit gate result into banner state and marks the gate answered. Each call
    /// replaces both banners with new instances carrying fresh ids.
    /// </summary>
    internal void ApplyNovaCreditGateResult(NovaCreditGateResult novaCreditGateResult, bool announceCreditsUsage)
    {
        // A plain Proceed decision gets no credit banner; only ProceedWithNotice and Blocked do.
        NovaCreditBanner = novaCreditGateResult.Decision is NovaCreditGateDecision.ProceedWithNotice or NovaCreditGateDecision.Blocked
            ? new NovaCreditBannerViewModel(Guid.NewGuid(), novaCreditGateResult, standardAnalytics, session, overrideRegistry)
            : null;
        IsBlockedByNovaCredits = novaCreditGateResult.Decision == NovaCreditGateDecision.Blocked;
        // The property pattern needs a non-null billing decision that was fetched and uses the
        // Credits system; anything else gives false. The usage banner that follows also needs a
        // Proceed decision, the caller's opt-in, and the "BannerNovaCreditsUsage" setting, which
        // defaults to true.
        TranslationConsumesCredits = novaCreditGateResult.BillingDecision is { WasFetched: true, CreditSystem: LocalizationCreditSystem.Credits };
        // Only an actual Nova Credits spend, only when the caller asks (success path),
        // and only while the usage banner setting is on.
        NovaCreditsUsageBanner = announceCreditsUsage && novaCreditGateResult.Decision == NovaCreditGateDecision.Proceed && TranslationConsumesCredits && settingPersistence.GetSetting("BannerNovaCreditsUsage", true)
            ? new NovaCreditsUsageBannerViewModel(Guid.NewGuid(), novaCreditGateResult, standardAnalytics, settingPersistence)
            : null;
        // Set before the notifications so that re-evaluated banner getters see the gate as
        // answered.
        novaCreditGateAnswered = true;
        NotifyPropertyChanged(nameof(NovaCreditBanner));
        NotifyPropertyChanged(nameof(IsBlockedByNovaCredits));
        NotifyPropertyChanged(nameof(TranslationConsumesCredits));
        NotifyPropertyChanged(nameof(NovaCreditsUsageBanner));
        NotifyPropertyChanged(nameof(CanSubmit));
        NotifyPropertyChanged(nameof(IsAiCaptionBannerShowing));
        NotifyPropertyChanged(nameof(PromptToCaptionMediaMessageShowing));
        NotifyPropertyChanged(nameof(UncaptionedMediaInformationalMessageShowing));
        // Tracks the caption banner only if this call made it visible and it hasn't been tracked
        // yet.
        TrackAiCaptionBannerShown();
    }

    public ICommand AddNovaCreditsCommand => new Command(AddNovaCreditsCommandExecute);

    private void AddNovaCreditsCommandExecute()
    {
        // The same parameters go to both GetUrl and OpenHelpLink, so the tracked destination
        // matches the opened link.
        var urlParams = new Dictionary<string, string> { { "sent_from", "storyline_translate_dialog" } };
        // If InProductContent is null, the click is still tracked with a null destination and no
        // link opens.
        TrackAddNovaCreditsClicked(Zaldaren.Instances.InProductContent?.GetUrl(addNovaCreditsContentId, urlParams));
        Zaldaren.Instances.InProductContent?.OpenHelpLink(addNovaCreditsContentId, urlParams);
    }

    internal void TrackAddNovaCreditsShown()
    {
        // Only the first call records a shown event; later calls keep the existing id. The payload
        // reads NovaCreditBanner, so a banner must already exist.
        if (addNovaCreditsInstanceId != Guid.Empty) return;
        addNovaCreditsInstanceId = Guid.NewGuid();
        standardAnalytics.Track("CTA Shown", new Dictionary<string, object>
        {
            { "cta_instance_id", addNovaCreditsInstanceId.ToString() },
            { "cta_location", "translate_dialog" },
            { "cta_text", addNovaCreditsTextInvariant },
            { "nova_credit_status", NovaCreditBanner.Status.GetApiString() },
            { "nova_credit_status_was_fetched", NovaCreditBanner.StatusWasFetched }
        });
    }

    internal void TrackAiCaptionBannerShown()
    {
        // Returns early when the banner was already tracked or isn't currently visible.
        if (aiCaptionBannerInstanceId != Guid.Empty || !IsAiCaptionBannerShowing) return;
        // The new id is reused by every later click. The CTA text picks the informational or
        // question variant to match whichever message is showing.
        aiCaptionBannerInstanceId = Guid.NewGuid();

        // Invariant form of the banner text for the analytics payload.
        var ctaText = UncaptionedMediaInformationalMessageShowing
            ? Properties.Resources.ResourceManager.GetString("CourseTranslationAICaptionGenerationInformationBannerText", CultureInfo.InvariantCulture)
            : Properties.Resources.ResourceManager.GetString("CourseTranslationAICaptionGenerationBannerText", CultureInfo.InvariantCulture);
        standardAnalytics.Track("CTA Shown", new Dictionary<string, object>
        {
            { "cta_instance_id", aiCaptionBannerInstanceId.ToString() },
            { "cta_location", "translate_dialog_caption_banner" },
            { "cta_text", ctaText }
        });
    }

    private void TrackAddNovaCreditsClicked(string destination)
    {
        // Shares addNovaCreditsInstanceId with the shown event, and adds the button name and the
        // destination URL.
        standardAnalytics.Track("CTA Clicked", new Dictionary<string, object>
        {
            { "cta_instance_id", addNovaCreditsInstanceId.ToString() },
            { "cta_location", "translate_dialog" },
            { "cta_type", "button" },
            { "cta_text", addNovaCreditsTextInvariant },
            { "cta_button", "add_nova_credits" },
            { "cta_destination", destination },
            { "nova_credit_status", NovaCreditBanner.Status.GetApiString() },
            { "nova_credit_status_was_fetched", NovaCreditBanner.StatusWasFetched }
        });
    }

    private void TrackAiCaptionBannerAction(string button)
    {
        // Makes sure a shown event and instance id exist before the click event is sent.
        TrackAiCaptionBannerShown();
        standardAnalytics.Track("CTA Clicked", new Dictionary<string, object>
        {
            { "cta_instance_id", aiCaptionBannerInstanceId.ToString() },
            { "cta_location", "translate_dialog_caption_banner" },
            { "cta_type", "button" },
            { "cta_button", button }
        });
    }

    /// <summary>
    /// True whenever a title exists, so it follows the same credit rules as TrialErrorMessageTitle.
    /// </summary>
    public bool ShowTrialErrorMessage => TrialErrorMessageTitle != null;

    /// <summary>
    /// -1 (unlimited) never shows text, and 0 always shows the out-of-credits text. Otherwise text
    /// appears only when credits fall short; for example, 3 credits with 5 targets formats the
    /// insufficient text with 3. This branch reads TargetLanguageItemSelections.Count.
    /// </summary>
    public string TrialErrorMessageText => CreditsRemaining switch
    {
        -1 => null,
        0 => Properties.Resources.OutOfTranslationCreditsText,
        _ when CreditsRemaining < TargetLanguageItemSelections.Count => string.Format(Properties.Resources.InsufficentTranslationCreditsText, CreditsRemaining),
        _ => null
    };

    public string TrialErrorMessageTitle => CreditsRemaining switch
    {
        -1 => null,
        0 => Properties.Resources.OutOfTranslationCreditsTitle,
        _ when CreditsRemaining < TargetLanguageItemSelections.Count => Properties.Resources.InsufficentTranslationCreditsTitle,
        _ => null
    };

    public bool ShowTranslationScope => Features.LocalizationVideoTranslation.IsAvailable();

    /// <summary>
    /// Passes the content id enum value as the single format argument of the label resource.
    /// </summary>
    public string TranslationScopeText => string.Format(Properties.Resources.TranslationScopeTurnOffLabel, InProductContentId.StorylineOnlyVoiceoverAudioFilesInLocalizationStudio);

    internal TranslatableMediaCounts TranslatableMediaCounts
    {
        get => translatableMediaCounts;
        // Has no equality check: every assignment notifies the two count texts and the scope
        // visibility.
        set
        {
            translatableMediaCounts = value;
            // TtsText and VideoText also read project settings, which are only re-read when one of
            // these notifications fires.
            NotifyPropertiesChanged(nameof(TtsText), nameof(VideoText), nameof(ShowTranslationScope));
        }
    }

    private TranslatableMediaCounts translatableMediaCounts;

    /// <summary>
    /// Count text for text-to-speech audio included in the translation; <c>0</c> when TTS audio
    /// translation is off or no counts are known yet.
    /// </summary>
    public string TtsText
    {
        get
        {
            int count;

            // When the project setting turns TTS audio translation off, the count shown is 0
            // whatever the media counts say.
            if (!ProjectFile.Current.Project.LocalizationTranslateTtsAudio) count = 0;
            else count = TranslatableMediaCounts?.TtsCount ?? 0;

            return string.Format(Properties.Resources.TranslationScopeTtsCountText, count);
        }
    }

    /// <summary>
    /// Count text for video audio included in the translation; <c>0</c> when video audio
    /// translation is off or no counts are known yet.
    /// </summary>
    public string VideoText
    {
        get
        {
            int count;

            // Same rule as TtsText, using the video audio setting and VideoCount.
            if (!ProjectFile.Current.Project.LocalizationTranslateVideoAudio) count = 0;
            else count = TranslatableMediaCounts?.VideoCount ?? 0;

            return string.Format(Properties.Resources.TranslationScopeVideoCountText, count);
        }
    }

    /// <summary>
    /// A null code, or one missing from the map, leaves an empty target list. ClearSourceSelection
    /// relies on that.
    /// </summary>
    private void SetTargetLanguagesViewSource(string sourceLanguageCode = null)
    {
        if (sourceLanguageCode is null || !translationLanguageMap.TargetLanguagesMap.TryGetValue(sourceLanguageCode, out var target))
        {
            target = [];
        }

        // Only selectable items are kept; other item types never appear in the target view.
        var targets = target.OfType<SelectableTranslatableLanguageItem>().ToList();
        // Recently used languages are copied, not moved. For example, with targets French and
        // German and French recently used, the list becomes French (recent), French, German.
        recentTargetLanguageItems = targets
            .Where(item => RecentlyUsedLanguages.CheckLanguageCode(item.Code))
            .Select(item => new SelectableTranslatableLanguageItem(item) { RecentlyUsed = true, ViewModel = this })
            .ToList();
        var allItems = new ObservableCollection<Zaldaren.Translation.ITranslatableLanguageItem>(recentTargetLanguageItems.Concat(targets));

        CollectionViewSource source = new CollectionViewSource
        {
            Source = allItems
        };

        // Sorting RecentlyUsed in descending order puts true before false, so recent copies come
        // first, then names ascend within each group.
        SortDescription recentlyUsedSort = new SortDescription("RecentlyUsed", ListSortDirection.Descending);
        SortDescription sortByName = new SortDescription("Name", ListSortDirection.Ascending);

        source.View.SortDescriptions.Add(recentlyUsedSort);
        source.View.SortDescriptions.Add(sortByName);

        // The grouping is added only when recent items exist; TargetLanguageSearchTextUpdated
        // follows the same rule when a search ends.
        if (recentTargetLanguageItems.Any())
        {
            PropertyGroupDescription groupByRecentlyUsed = new PropertyGroupDescription("RecentlyUsed");
            source.View.GroupDescriptions.Add(groupByRecentlyUsed);
        }

        // The cast holds because a default view over an IList source is a ListCollectionView.
        TargetLanguages = (ListCollectionView)source.View;
        TargetLanguages.Filter = TargetLanguagesFilter;
        // Leaves no current item, so the list starts without a highlighted language.
        TargetLanguages.MoveCurrentTo(null);
    }

    private bool? recentlyUsedTargetsSelected;

    public bool? RecentlyUsedTargetsSelected
    {
        get => recentlyUsedTargetsSelected;
        set
        {
            // Null, the indeterminate state, passes through the loop without adding or removing
            // anything.
            if (recentlyUsedTargetsSelected == value) return;
            recentlyUsedTargetsSelected = value;
            // Add and remove both match by code and skip languages already in the desired state,
            // so each call works on both copies of a language.
            foreach (var recentItem in recentTargetLanguageItems)
            {
                if (recentlyUsedTargetsSelected == true)
                {
                    AddTargetLanguageSelection(recentItem);
                }
                else if (recentlyUsedTargetsSelected == false)
                {
                    RemoveTargetLanguageSelection(recentItem);
                }
            }

            // Each item's IsSelected is recomputed from the selection, so the checkboxes of the
            // originals and the recent copies both refresh.
            NotifyTargetItemsIsSelectedChanges();

            NotifyPropertyChanged(nameof(TargetLanguagesText));
            NotifyPropertyChanged(nameof(TargetLanguagesPlaceholderText));
            NotifyPropertyChanged(nameof(TargetLanguagesPlaceholderTextForeground));
        }
    }

    //This toggles the indirect sets a tri-state bool for RecentlyUsedTargetsSelected only. We call this when a target selection is toggled
    private void CheckIndirectRecentlyUsedTargetsSelection()
    {
        // All recent items selected gives true, some gives null, and none gives false. For
        // example, with 2 recent items and 1 selected, the result is null. With no recent items,
        // All is vacuously true.
        bool? check = recentTargetLanguageItems.All(item => item.IsSelected)
            ? true
            : recentTargetLanguageItems.Any(item => item.IsSelected)
                ? null
                : false;

        if (check != recentlyUsedTargetsSelected)
        {
            // Written to the field so the public setter's add/remove loop is not triggered by a
            // state that only reflects the current selection.
            recentlyUsedTargetsSelected = check;
            NotifyPropertyChanged(nameof(RecentlyUsedTargetsSelected));
            NotifyPropertyChanged(nameof(TargetLanguagesText));
            NotifyPropertyChanged(nameof(TargetLanguagesPlaceholderText));
            NotifyPropertyChanged(nameof(TargetLanguagesPlaceholderTextForeground));
        }
    }

    public void ClearSourceSelection()
    {
        // Writes the field directly because the property setter ignores null.
        sourceLanguageItemSelection = null;
        NotifyPropertyChanged(nameof(SourceLanguageItemSelection));
        NotifyPropertyChanged(nameof(SourceLanguageString));
        NotifyPropertyChanged(nameof(IsSourceLanguageSupported));

        // Called with no code, so the target view becomes empty.
        SetTargetLanguagesViewSource();

        TargetLanguageItemSelections?.Clear();
        // Written to the field for the same reason as in the source setter: the selection was just
        // emptied, and the loop must not run.
        recentlyUsedTargetsSelected = false;
        NotifyPropertyChanged(nameof(TargetLanguagesText));
        NotifyPropertyChanged(nameof(TargetLanguagesPlaceholderText));
        NotifyPropertyChanged(nameof(TargetLanguagesPlaceholderTextForeground));
        NotifyPropertyChanged(nameof(RecentlyUsedTargetsSelected));
        NotifyPropertyChanged(nameof(TargetLanguages));
        NotifyPropertyChanged(nameof(CanSubmit));
    }

    public string SourceLanguageString
    {
        get
        {
            // A chosen source shows its name; otherwise the text depends on whether the primary
            // language was translatable.
            if (SourceLanguageItemSelection != null)
            {
                return SourceLanguageItemSelection.Name;
            }

            // Untranslatable primary language in a multi-language project: the primary's native
            // name. In every other case the fixed label is used.
            return sourceLanguageTranslatable switch
            {
                false when languages.Count > 1 => languages.PrimaryLanguage.DisplayNativeName,
                _ => "Source language"
            };
        }
    }

    public string TargetLanguagesPlaceholderText => TargetLanguagesText;

    /// <summary>
    /// Uses the label brush once anything is selected, and the disabled brush while the selection
    /// is empty.
    /// </summary>
    public Brush TargetLanguagesPlaceholderTextForeground => TargetLanguageItemSelections.Any()
        ? styleResources.LabelForegroundBrush
        : styleResources.ButtonTextDisabledColor;

    public string TargetLanguagesText
    {
        get
        {
            // Counts only selections whose code differs from the source code, compared ignoring
            // case in the current culture. 0 shows the prompt, 1 shows a name, and more shows the
            // formatted count, for example 3 gives the count text with 3.
            var selectedCount = TargetLanguageItemSelections.Where(item => !item.Code.Equals(SourceLanguageItemSelection.Code, StringComparison.CurrentCultureIgnoreCase)).Count();
            return selectedCount switch
            {
                0 => Properties.Resources.ProjectLanguagesSelectLanguages,
                1 => TargetLanguageItemSelections.FirstOrDefault()?.Name,
                _ => string.Format(Properties.Resources.ProjectLanguagesLanguageCount, selectedCount)
            };
        }
    }

    public ObservableCollection<Zaldaren.Translation.ITranslatableLanguageItem> TargetLanguageItemSelections
    {
        get => targetLanguageItemSelections;
        // An init accessor, so this runs only during construction. It moves the CollectionChanged
        // handler from the old collection to the new one.
        init
        {
            if (targetLanguageItemSelections != value)
            {
                if (targetLanguageItemSelections != null)
                {
                    targetLanguageItemSelections.CollectionChanged -= TargetLanguageItemSelections_CollectionChanged;
                }

                targetLanguageItemSelections = value;

                if (targetLanguageItemSelections != null)
                {
                    targetLanguageItemSelections.CollectionChanged += TargetLanguageItemSelections_CollectionChanged;
                }

                OnPropertyChanged(nameof(TargetLanguageItemSelections));
                NotifyPropertyChanged(nameof(TargetLanguageItemSelections));
                NotifyPropertyChanged(nameof(TargetLanguagesText));
                NotifyPropertyChanged(nameof(TargetLanguagesPlaceholderText));
                NotifyPropertyChanged(nameof(TargetLanguagesPlaceholderTextForeground));
                NotifyPropertyChanged(nameof(RecentlyUsedTargetsSelected));
                //this property needs to be updated when the target language selection changes
                NotifyPropertiesChanged(nameof(TranslationGlossariesEnabled));
            }
        }
    }

    public bool IsTargetLanguageSelected(string languageCode)
    {
        // Matches by code, ignoring case in the invariant culture, so a recent copy and its
        // original count as the same selection. A null collection means nothing is selected.
        return TargetLanguageItemSelections != null && TargetLanguageItemSelections.Any(selectionItem => selectionItem.Code.Equals(languageCode, StringComparison.InvariantCultureIgnoreCase));
    }

    private bool IsTargetLanguageSelected(Zaldaren.Translation.ITranslatableLanguageItem item)
    {
        return IsTargetLanguageSelected(item.Code);
    }

    private void NotifyTargetItemsIsSelectedChanges()
    {
        // Walks the view's whole source collection, recent copies included. It raises the tracked
        // "target_languages" change once after all items.
        foreach (var item in TargetLanguages.SourceCollection.OfType<SelectableTranslatableLanguageItem>())
        {
            item.NotifyIsSelectedChanged();
        }

        TrackedPropertyChanged?.Invoke(this, new PropertyChangedEventArgs("target_languages"));
    }

    public void TargetLanguageChecked(SelectableTranslatableLanguageItem newItem)
    {
        // Adds first, then recomputes the tri-state, then refreshes the checkboxes, so every step
        // sees the updated selection.
        AddTargetLanguageSelection(newItem);
        CheckIndirectRecentlyUsedTargetsSelection();
        NotifyTargetItemsIsSelectedChanges();
        NotifyPropertiesChanged(nameof(TargetLanguagesText), nameof(TargetLanguagesPlaceholderText), nameof(TargetLanguagesPlaceholderTextForeground),
            nameof(TranslationGlossariesEnabled));
    }

    public void AddTargetLanguageSelection(Zaldaren.Translation.ITranslatableLanguageItem newItem)
    {
        // A language already selected by code is not added twice, even from its other copy.
        if (IsTargetLanguageSelected(newItem))
        {
            return;
        }

        TargetLanguageItemSelections.Add(newItem);
    }

    public void TargetLanguageUnchecked(SelectableTranslatableLanguageItem oldItem)
    {
        // Mirror of TargetLanguageChecked: remove, recompute the tri-state, then refresh items and
        // texts.
        RemoveTargetLanguageSelection(oldItem);
        CheckIndirectRecentlyUsedTargetsSelection();
        NotifyTargetItemsIsSelectedChanges();
        NotifyPropertyChanged(nameof(TargetLanguagesText));
        NotifyPropertyChanged(nameof(TargetLanguagesPlaceholderText));
        NotifyPropertyChanged(nameof(TargetLanguagesPlaceholderTextForeground));
        NotifyPropertiesChanged(nameof(TranslationGlossariesEnabled));
    }

    public void RemoveTargetLanguageSelection(SelectableTranslatableLanguageItem oldItem)
    {
        if (!IsTargetLanguageSelected(oldItem))
        {
            return;
        }

        // Iterates backwards so RemoveAt doesn't shift unvisited entries. It removes every entry
        // with the same code, not just the first.
        for (var i = TargetLanguageItemSelections.Count - 1; i >= 0; i--)
        {
            if (TargetLanguageItemSelections[i].Code.Equals(oldItem.Code, StringComparison.InvariantCultureIgnoreCase))
            {
                TargetLanguageItemSelections.RemoveAt(i);
            }
        }
    }

    private void TargetLanguageItemSelections_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        // Runs on every add, remove and clear. Formality is enabled when any selected target
        // supports it, and an empty selection gives false.
        IsFormalityEnabled = targetLanguageItemSelections?.Any(target => target.SupportsFormality) ?? false;
        NotifyPropertyChanged(nameof(CanSubmit));
        NotifyPropertyChanged(nameof(ShowTrialErrorMessage));
        NotifyPropertyChanged(nameof(TrialErrorMessageText));
        NotifyPropertyChanged(nameof(TrialErrorMessageTitle));
        UpdateGlossaryTargetTagsTooltipText();
    }

    public ObservableCollection<FormalityItem> Formalities { get; set; }

    private FormalityItem formalityItemSelection;
    private Zaldaren.Translation.ITranslatableLanguageItem sourceLanguageItemSelection;
    private bool isFormalityEnabled;

    public FormalityItem FormalityItemSelection
    {
        get => formalityItemSelection;
        set
        {
            if (formalityItemSelection != value)
            {
                // Tracked only when replacing an existing selection, so the first assignment from
                // null raises no analytics event.
                bool shouldTrack = formalityItemSelection != null;
                formalityItemSelection = value;
                NotifyPropertyChanged(nameof(FormalityItemSelection));
                if (shouldTrack)
                {
                    TrackedPropertyChanged?.Invoke(this, new PropertyChangedEventArgs("formality"));
                }
            }
        }
    }

    public bool IsFormalityEnabled
    {
        get => isFormalityEnabled;
        set
        {
            if (isFormalityEnabled != value)
            {
                isFormalityEnabled = value;
                NotifyPropertyChanged(nameof(IsFormalityEnabled));
            }
        }
    }

    public string SourceLanguagePlaceholderText
    {
        get
        {
            return sourceLanguageTranslatable switch
            {
                false when languages.Count > 1 => languages.PrimaryLanguage.DisplayNativeName,
                _ => "Source language"
            };
        }
    }

    public string SourceLanguageUnsupportedTooltip
    {
        // An empty source list gives the missing-source message instead of the unsupported-source
        // one.
        get { return SourceLanguages.Count > 0 ? Properties.Resources.UnsupportedSourceLanguageTooltip : Properties.Resources.MissingSourceLanguage; }
    }

    /// <summary>
    /// Editable when the project has at most one language, or when the primary language wasn't
    /// translatable.
    /// </summary>
    public bool IsSourceLanguageEnabled => languages.Count <= 1 || !sourceLanguageTranslatable;

    public bool IsSourceLanguageTranslatable => sourceLanguageTranslatable;

    /// <summary>
    /// Tied only to whether a source is selected, not to any extra language check.
    /// </summary>
    public bool IsSourceLanguageSupported => SourceLanguageItemSelection != null;

    public IEnumerable<ILanguage> ExistingTranslations => existingTranslations;

    /// <summary>
    /// Requires glossaries to exist. Beyond that, it is true with no previous glossary, with a
    /// deleted previous glossary, or when every existing translation's name matches a selected
    /// code. For example, existing fr and de with only fr selected gives false when a previous
    /// glossary is still present.
    /// </summary>
    public bool TranslationGlossariesEnabled =>
        //no glossary was previously used
        (previousTranslationGlossary == null
             //or the glossary was deleted
             || PreviousGlossaryWasDeleted
             //or every existing translation is among the selected target languages
             || existingTranslations.TrueForAll(lang => targetLanguageItemSelections.Any(item => string.Equals(item.Code, lang.Name, StringComparison.InvariantCultureIgnoreCase))))
        && HasGlossaries;

    public TranslateCourseDialogViewModel(ITranslationLanguageMap tlmap, ILanguages languages, IProjectCaptionCountProvider captionCountProvider,
        IList<TranslationGlossary> glossaries, int remainingCredits, GlossaryMeta existingGlossary, IStandardAnalytics standardAnalytics,
        ISession session, ILocalizationTestOverrideRegistry overrideRegistry, ISettingPersistence settingPersistence)
        : base(glossaries, existingGlossary)
    {
        this.languages = languages;
        this.captionCountProvider = captionCountProvider;
        this.standardAnalytics = standardAnalytics;
        this.session = session;
        this.overrideRegistry = overrideRegistry;
        this.settingPersistence = settingPersistence;
        CreditsRemaining = remainingCredits;
        // The primary language's name serves as the source language code throughout the
        // constructor.
        var sourceLanguageCode = languages.PrimaryLanguage.Name;

        if (Enum.GetValues(typeof(Formality)) is Formality[] formalityValues)
        {
            // The first enum value becomes the default. It is written to the field, so the
            // formality tracking in the setter doesn't fire.
            Formalities = new ObservableCollection<FormalityItem>(formalityValues.Select(formality => new FormalityItem(formality)));
            formalityItemSelection = Formalities[0];
        }

        translationLanguageMap = tlmap;

        // Every selectable target in the map gets this view model, so items under any source code
        // can call back into it.
        foreach (var languagePair in translationLanguageMap.TargetLanguagesMap)
        {
            foreach (var targetItem in languagePair.Value.OfType<SelectableTranslatableLanguageItem>())
            {
                targetItem.ViewModel = this;
            }
        }

        // Builds the target view for the primary language before the source item is resolved.
        SetTargetLanguagesViewSource(sourceLanguageCode);

        // First lookup uses the comparer with false, taking the last match. Whether it finds
        // anything decides sourceLanguageTranslatable; if not, a second lookup with true supplies
        // the item.
        var sourceItem = translationLanguageMap.SourceLanguages.LastOrDefault(langItem => LanguageCodeComparer.Equals(langItem.Code, sourceLanguageCode, false));
        sourceLanguageTranslatable = sourceItem != null;
        if (!sourceLanguageTranslatable)
        {
            sourceItem = translationLanguageMap.SourceLanguages.LastOrDefault(langItem => LanguageCodeComparer.Equals(langItem.Code, sourceLanguageCode, true));
        }

        // The source is preselected only if it is translatable or the project has fewer than two
        // languages; otherwise null leaves the setter untouched. When the setter runs,
        // TargetLanguageItemSelections is still null at this point.
        SourceLanguageItemSelection = sourceLanguageTranslatable || languages.Count < 2 ? sourceItem : null;
        // Assigned after the source so the init accessor hooks CollectionChanged on an empty
        // collection.
        TargetLanguageItemSelections = new ObservableCollection<Zaldaren.Translation.ITranslatableLanguageItem>();

        var sourceLanguageItems = translationLanguageMap.SourceLanguages;
        // Untranslatable primary language in a multi-language project: the source choices are
        // narrowed to items that differ from the primary code under false but match its neutral
        // culture under true.
        if (!sourceLanguageTranslatable && languages.Count > 1)
        {
            var neutralSourceLanguageCode = CultureInfoFactory.GetCultureInfo(sourceLanguageCode, true).NeutralCulture().Name;
            sourceLanguageItems = sourceLanguageItems
                .Where(langItem => !LanguageCodeComparer.Equals(langItem.Code, sourceLanguageCode, false)
                                   && LanguageCodeComparer.Equals(langItem.Code, neutralSourceLanguageCode, true))
                .ToList();
        }

        CollectionViewSource sourceLanguagesSource = new CollectionViewSource
        {
            Source = new ObservableCollection<Zaldaren.Translation.ITranslatableLanguageItem>(sourceLanguageItems)
        };
        // Source names are shown in ascending order.
        sourceLanguagesSource.View.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
        SourceLanguages = (ListCollectionView)sourceLanguagesSource.View;
        // Counts the filtered list, so an empty narrowing disables the dropdown.
        CanDropDownSourceLanguages = sourceLanguageItems.Count > 0;

        // Taken after everything else in the constructor and never refreshed afterwards.
        existingTranslations = this.languages.TranslatedLanguages.ToList();
    }

    internal bool TargetFilter(object languageItem)
    {
        // A non-item object gives a null code; the comparison with the current source code then
        // decides the result.
        var code = (languageItem as Zaldaren.Translation.ITranslatableLanguageItem)?.Code;
        var sourceCode = sourceLanguageItemSelection?.Code;
        return !LanguageCodeComparer.Equals(code, sourceCode, true);
    }

    public void TargetLanguageSearchTextUpdated(string searchText)
    {
        targetLanguagesSearchText = searchText;

        var isSearching = !string.IsNullOrWhiteSpace(searchText);

        // Starting a search removes the grouping so results show as one flat list.
        if (isSearching && !IsTargetLanguageSearchActive)
        {
            //clear them before setting the searching property
            TargetLanguages.GroupDescriptions?.Clear();
            IsTargetLanguageSearchActive = true;
        }
        else if (!isSearching && IsTargetLanguageSearchActive)
        {
            //re-add the recently used before setting the searching property
            if (recentTargetLanguageItems.Any())
            {
                PropertyGroupDescription groupByRecentlyUsed = new PropertyGroupDescription("RecentlyUsed");
                TargetLanguages.GroupDescriptions?.Add(groupByRecentlyUsed);
            }

            IsTargetLanguageSearchActive = false;
        }

        // Reapplies TargetLanguagesFilter with the new search text.
        TargetLanguages.Refresh();
    }

    private bool TargetLanguagesFilter(object obj)
    {
        // No search text shows every item, recent copies included.
        if (string.IsNullOrWhiteSpace(targetLanguagesSearchText)) return true;

        if (obj is Zaldaren.Translation.ITranslatableLanguageItem item)
        {
            // During a search, recent copies are hidden so each language appears only once in the
            // results.
            if (IsTargetLanguageSearchActive && item.RecentlyUsed)
            {
                return false;
            }

            // Matches any part of the name, ignoring case. For example, "ger" matches German.
            return Zaldaren.StringExtensions.Contains(item.Name, targetLanguagesSearchText, StringComparison.OrdinalIgnoreCase);
        }

        return false;
    }

    /// <summary>
    /// Returns a set of selected codes, or an empty collection when there is no selection
    /// collection.
    /// </summary>
    public override ICollection<string> LanguagesToBoldInTooltip => TargetLanguageItemSelections?.Select(item => item.Code).ToHashSet() ?? [];

    /// <summary>
    /// Suppressed for Nova Credit users even when the previous glossary was deleted.
    /// </summary>
    public override bool ShowPreviousGlossaryWasDeletedMessage => PreviousGlossaryWasDeleted && HasGlossaries && !IsNovaCreditUser;

    /// <summary>
    /// The feature check takes precedence; after it, a deleted previous glossary chooses between
    /// the two remaining messages.
    /// </summary>
    public override string NoGlossariesMessage => Features.LocalizationPlg.IsAvailable() ? Properties.Resources.PlgNoGlossariesMessage :
        PreviousGlossaryWasDeleted ? Properties.Resources.GlossaryDeletedAndNoGlossariesMessage : Properties.Resources.AuthorNoGlossariesMessage;
}
