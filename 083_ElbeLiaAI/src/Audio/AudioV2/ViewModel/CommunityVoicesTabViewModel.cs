/*
 * Loads the community shared voices page by page from the voices manager and rebuilds the list
 * from page 0 whenever the sort, the search term or a filter selection changes. Reset cancels any
 * fetch in flight, clears the paging state and the voices, then starts FetchNextPageAsync. Later
 * pages come through FetchMoreCommand. Each fetch owns a CancellationTokenSource kept in fetchCts,
 * and only the fetch whose source is still current may clear the loading flag or set the error
 * flag, so a superseded request cannot overwrite newer state.
 */
using ElbeLia.Ai.Audio;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Data;
using System.Windows.Input;
using Zaldaren;
using Zaldaren.Collections.ObjectModel;
using ElbeLia.AI.Audio.AudioV2.Voices;
using ElbeLia.AI.Chat.UI.View;
using ElbeLia.AI.Audio.ViewModel;
using ElbeLia.AI.Audio.Voices;
using ElbeLia.AI.Properties;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Wpf;

namespace ElbeLia.AI.Audio.AudioV2.ViewModel;

/// <summary>
/// View model for the Community tab in the AI voices picker, backed by paginated shared voices fetch.
/// </summary>
internal sealed class CommunityVoicesTabViewModel : VoiceTabViewModel, IDisposable
{
    public override VoiceTab Tab => VoiceTab.Community;
    public List<SharedVoiceOption<SharedVoiceSort>> SortOptions { get; }
    public SharedVoiceSort SelectedSort
    {
        get => selectedSort;
        set
        {
            // Re-selecting the sort that is already chosen leaves SetField reporting no change, so
            // no refetch happens.
            if (!SetField(ref selectedSort, value))
            {
                return;
            }

            Reset();
        }
    }
    /// <summary>
    /// Starts on ClonedByCount, which is the third entry built into SortOptions.
    /// </summary>
    private SharedVoiceSort selectedSort = SharedVoiceSort.ClonedByCount;
    /// <summary>
    /// Starts true so the first fetch is allowed. Each successful page overwrites it with that
    /// page's HasMore, and Reset sets it back to true.
    /// </summary>
    private bool hasMore = true;
    private bool isLoading;
    private bool hasFetchError;
    private bool resetScroll;
    /// <summary>
    /// Set by Reset. It keeps ShowNoResults false before anything has been requested, and it makes
    /// EnsureInitialFetch run only once.
    /// </summary>
    private bool hasFetched;
    /// <summary>
    /// While ClearFilters runs, these two flags collect the selection changes of several filters,
    /// so the list is rebuilt once instead of once per filter.
    /// </summary>
    private bool isClearingFilters;
    private bool filtersChangedWhileClearing;
    /// <summary>
    /// Zero-based index of the next page to request. It only advances after a page arrives.
    /// </summary>
    private int page;
    private CancellationTokenSource? fetchCts;
    private readonly IAiVoicesManager voicesManager;
    private readonly VoiceFilter genderFilter;
    private readonly VoiceFilter ageFilter;
    private readonly VoiceFilter useCaseFilter;
    private readonly VoiceFilter noticePeriodFilter;
    private readonly LanguageAndAccentFilters languageAndAccentFilters;
    public bool IsLoading
    {
        get => isLoading;
        private set
        {
            // The Show* properties read this flag, so a change also re-raises them.
            if (!SetField(ref isLoading, value))
            {
                return;
            }

            NotifyStatePropertiesChanged();
        }
    }
    public bool HasFetchError
    {
        get => hasFetchError;
        private set
        {
            if (!SetField(ref hasFetchError, value))
            {
                return;
            }

            NotifyStatePropertiesChanged();
        }
    }
    /// <summary>
    /// Reset sets this to true on every rebuild. Nothing in this class sets it back to false.
    /// </summary>
    public bool ResetScroll { get => resetScroll; set => SetField(ref resetScroll, value); }
    /// <summary>
    /// For example, a first fetch that returns zero voices without error leaves hasFetched true,
    /// Count 0 and IsLoading false, so this becomes true.
    /// </summary>
    public override bool ShowNoResults =>
        hasFetched && Voices.Count == 0 && !IsLoading && !HasFetchError;
    /// <summary>
    /// An error shows as the main error when no voices are listed, and as a fetch-more error when
    /// earlier pages are already shown.
    /// </summary>
    public bool ShowMainFetchError => HasFetchError && Voices.Count == 0;
    public bool ShowFetchMoreError => HasFetchError && Voices.Count > 0;
    public ObservableCollection<CommunityVoice> Voices { get; } = [];
    public ICommand FetchMoreCommand { get; }
    public CommunityVoicesTabViewModel(VoicesViewModel parent, IAiVoicesManager voicesManager) : base(parent)
    {
        this.voicesManager = voicesManager;
        SortOptions =
        [
            new(Resources.AiVoiceSortTrending, SharedVoiceSort.Trending),
            new(Resources.AiVoiceSortLatest, SharedVoiceSort.CreatedDate),
            new(Resources.AiVoiceSortMostUsed, SharedVoiceSort.ClonedByCount),
            new(Resources.AiVoiceSortMostCharactersGenerated, SharedVoiceSort.UsageCharactersCountOneYear),
        ];
        // Gender, age and notice period pass false and keep the declared option order. Use case
        // passes true and is sorted by display text.
        genderFilter = CreateFilter<SharedVoiceGender>(
            Resources.AiVoiceGenderLabel,
            "gender",
            voice => voice.Gender,
            SharedVoiceQueryValues.GetQueryValue,
            false,
            (Resources.AiVoiceGenderMale, SharedVoiceGender.Male),
            (Resources.AiVoiceGenderFemale, SharedVoiceGender.Female),
            (Resources.AiVoiceGenderNeutral, SharedVoiceGender.Neutral));
        ageFilter = CreateFilter<SharedVoiceAge>(
            Resources.AiVoiceAgeLabel,
            "age",
            voice => voice.Age,
            SharedVoiceQueryValues.GetQueryValue,
            false,
            (Resources.AiVoiceAgeFilterYoungAdult, SharedVoiceAge.Young),
            (Resources.AiVoiceAgeFilterAdult, SharedVoiceAge.MiddleAged),
            (Resources.AiVoiceAgeFilterOlderAdult, SharedVoiceAge.Old));
        useCaseFilter = CreateFilter<SharedVoiceUseCase>(
            Resources.AiVoiceUseCaseFilterLabel,
            "use_cases",
            voice => voice.UseCase,
            SharedVoiceQueryValues.GetQueryValue,
            true,
            (Resources.AiVoiceUseCaseNarrativeStory, SharedVoiceUseCase.NarrativeStory),
            (Resources.AiVoiceUseCaseConversational, SharedVoiceUseCase.Conversational),
            (Resources.AiVoiceUseCaseCharactersAnimation, SharedVoiceUseCase.CharactersAnimation),
            (Resources.AiVoiceUseCaseSocialMedia, SharedVoiceUseCase.SocialMedia),
            (Resources.AiVoiceUseCaseEntertainmentTv, SharedVoiceUseCase.EntertainmentTv),
            (Resources.AiVoiceUseCaseAdvertisement, SharedVoiceUseCase.Advertisement),
            (Resources.AiVoiceUseCaseInformativeEducational, SharedVoiceUseCase.InformativeEducational));
        noticePeriodFilter = CreateFilter<SharedVoiceNoticePeriod>(
            Resources.AiVoiceNoticePeriodLabel,
            "min_notice_period_days",
            voice => voice.NoticePeriodDisplay,
            SharedVoiceQueryValues.GetQueryValue,
            false,
            NoticePeriodFilterOptions);
        // These two filters are built directly rather than through CreateFilter. They are
        // therefore watched explicitly, and their options come from LanguageAndAccentFilters.
        languageAndAccentFilters = new(
            new VoiceFilter(Resources.AiVoiceLanguageLabel, "language", voice => voice.Language),
            new VoiceFilter(Resources.AiVoiceAccentLabel, "accent", voice => voice.Accent));
        // The manager's accent list may still be empty here; OnVoicesLoaded fills it in later.
        languageAndAccentFilters.SetAccents(voicesManager.Accents);
        WatchFilter(languageAndAccentFilters.LanguageFilter);
        WatchFilter(languageAndAccentFilters.AccentFilter);
        Filters =
        [
            genderFilter,
            ageFilter,
            useCaseFilter,
            languageAndAccentFilters.LanguageFilter,
            languageAndAccentFilters.AccentFilter,
            noticePeriodFilter,
        ];
        VoicesView = new ListCollectionView(Voices);
        FetchMoreCommand = new AsyncCommand(FetchNextPageAsync);
    }

    public void Dispose()
    {
        // The source is only cancelled here. The cancelled fetch's finally block disposes it.
        fetchCts?.Cancel();
        CancelPendingPreviews();
    }

    protected override void OnSearchTermChanged() => Reset();
    protected override void ClearFilters()
    {
        // If any filter changes during the base clear, the reset runs once after the flag is
        // lowered. If nothing changed, no refetch happens.
        isClearingFilters = true;
        filtersChangedWhileClearing = false;

        try
        {
            base.ClearFilters();
        }
        finally
        {
            isClearingFilters = false;
        }

        if (filtersChangedWhileClearing)
        {
            Reset();
        }
    }
    internal void EnsureInitialFetch()
    {
        if (hasFetched)
        {
            return;
        }

        Reset();
    }
    internal void OnVoicesLoaded()
    {
        // Fills the accents only once: when none are set yet and the manager now has some.
        if (languageAndAccentFilters.HasAccents || voicesManager.Accents.Count <= 0)
        {
            return;
        }

        languageAndAccentFilters.SetAccents(voicesManager.Accents);
    }

    /// <summary>
    /// Builds a filter whose options carry both the enum value and its query string. It selects the
    /// first option, and only afterwards attaches the change handler, so this initial selection
    /// does not trigger Reset.
    /// </summary>
    private VoiceFilter CreateFilter<T>(
        string display,
        string key,
        Func<VoiceBase, string> propertyAccessor,
        Func<T, string> getQueryValue,
        bool sortOptions,
        params (string Display, T Value)[] options) where T : struct, Enum
    {
        VoiceFilter filter = new(display, key, propertyAccessor);
        // The sorted branch is materialised into an array. The unsorted branch enumerates the
        // params array as given.
        IEnumerable<(string Display, T Value)> orderedOptions = sortOptions
            ? [.. options.OrderBy(o => o.Display, VoiceHelper.FilterOptionComparer)]
            : options;

        foreach ((string optionDisplay, T optionValue) in orderedOptions)
        {
            filter.AddOption(new CommunityVoiceFilterOption<T>(
                optionDisplay,
                optionValue,
                getQueryValue(optionValue)));
        }

        filter.SelectedOption = filter.Options.First();
        WatchFilter(filter);
        return filter;
    }
    private void WatchFilter(VoiceFilter filter)
    {
        // Analytics and the badge text update on every change. Only the Reset is deferred while
        // filters are being cleared.
        filter.SelectionChanged += (filterObj, previousOption) =>
        {
            TrackFilterChangeAnalytics(filterObj, previousOption);
            NotifyPropertyChanged(nameof(FiltersBadgeText));
            if (isClearingFilters)
            {
                filtersChangedWhileClearing = true;
                return;
            }
            Reset();
        };
    }
    private void Reset()
    {
        // Cancelling and dropping fetchCts first means the old fetch's finally block no longer
        // sees its own source as current, so it leaves IsLoading and the error flag alone.
        // Lowering IsLoading lets the new fetch pass its guard.
        fetchCts?.Cancel();
        fetchCts = null;
        IsLoading = false;
        page = 0;
        hasMore = true;
        hasFetched = true;
        HasFetchError = false;
        // Runs before Voices.Clear because it walks the current voices to cancel their pending
        // previews.
        CancelPendingPreviews();

        Voices.Clear();
        OnVoicesChanged();
        ResetScroll = true;
        FetchNextPageAsync().Forget();
    }
    private async Task FetchNextPageAsync()
    {
        // Prevents overlapping page requests and requests past the last page.
        if (!hasMore || IsLoading)
        {
            return;
        }

        // Only a fresh list (page 0) stops the player, and only when the current audio is not a
        // ChatLinkPlayableAudio.
        if (page == 0)
        {
            AiAudioPlayer.Instance.StopIfCurrentIsNot<ChatLinkPlayableAudio>();
        }

        CancellationTokenSource cts = new();
        fetchCts = cts;
        IsLoading = true;
        HasFetchError = false;

        try
        {
            CommunityVoicesPage communityPage = await voicesManager.GetCommunityVoicesAsync(
                CreateParameters(),
                cts.Token);
            // A page that arrives after cancellation is discarded instead of being appended to a
            // list that was rebuilt.
            cts.Token.ThrowIfCancellationRequested();
            hasMore = communityPage.HasMore;
            // Advancing only on success means a failed page is requested again with the same index
            // on the next fetch.
            page++;
            Voices.AddRange(communityPage.Voices);
        }
        catch (OperationCanceledException) when (cts.IsCancellationRequested)
        {
        }
        catch (Exception exception)
        {
            // Errors are always reported, but only the current fetch raises the visible error
            // flag.
            if (ReferenceEquals(fetchCts, cts))
            {
                HasFetchError = true;
            }

            Zaldaren.Instances.ErrorReporter.SendSilentlyAsync(exception).Forget();
        }
        finally
        {
            // A superseded fetch skips this block, because Reset or a newer fetch already owns the
            // state.
            if (ReferenceEquals(fetchCts, cts))
            {
                fetchCts = null;
                IsLoading = false;
                OnVoicesChanged();
            }

            cts.Dispose();
        }
    }
    private void CancelPendingPreviews()
    {
        foreach (CommunityVoice voice in Voices)
        {
            voice.CancelPendingPlay();
        }
    }
    /// <summary>
    /// Requests the page at the current index. Category is always All, and each typed filter falls
    /// back to its All value.
    /// </summary>
    private SharedVoicesParameters CreateParameters() => new()
    {
        Search = SearchTerm,
        Page = page,
        Sort = SelectedSort,
        Category = SharedVoiceCategory.All,
        Gender = GetSelectedApiValue(genderFilter, SharedVoiceGender.All),
        Age = GetSelectedApiValue(ageFilter, SharedVoiceAge.All),
        UseCase = GetSelectedApiValue(useCaseFilter, SharedVoiceUseCase.All),
        NoticePeriod = GetSelectedApiValue(noticePeriodFilter, SharedVoiceNoticePeriod.All),
        Language = languageAndAccentFilters.SelectedLanguage,
        Accent = languageAndAccentFilters.SelectedAccent?.Accent
    };
    private void OnVoicesChanged()
    {
        NotifyPropertyChanged(nameof(HasResults));
        NotifyStatePropertiesChanged();
    }
    private void NotifyStatePropertiesChanged()
    {
        NotifyPropertyChanged(nameof(ShowNoResults));
        NotifyPropertyChanged(nameof(ShowMainFetchError));
        NotifyPropertyChanged(nameof(ShowFetchMoreError));
    }
    /// <summary>
    /// Returns the option's API value when the selected option is a CommunityVoiceFilterOption of
    /// type T; otherwise it returns the supplied all value.
    /// </summary>
    private static T GetSelectedApiValue<T>(VoiceFilter filter, T all) where T : struct, Enum
        => filter.SelectedOption is CommunityVoiceFilterOption<T> option ? option.ApiValue : all;
}
