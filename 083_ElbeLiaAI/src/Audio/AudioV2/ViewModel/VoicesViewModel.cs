/*
 * Drives the Voices page of the AI audio dialog. It owns the four tab view models, picks the
 * active one from CurrentTab, and keeps load and error state in step with the voices manager. The
 * constructor subscribes to the manager's VoicesLoaded and FavoritesChanged events; their handlers
 * reload tabs and recompute LoadFailed and HasVoices. Dispose undoes those subscriptions and
 * disposes the community tab. RefreshCommand forces a reload bounded by a timeout, and each tab
 * builds its search analytics through GetTabSearchAnalytics.
 */
using AiAudioServiceType = ElbeLia.Ai.Audio.AiAudioServiceType;
using ElbeLia.Ai;
using ElbeLia.Ai.AiAnalytics;
using ElbeLia.Ai.Audio.ViewModel;
using Zaldaren;
using System.Linq;
using System.Threading;
using Zaldaren.Design.Ai.Audio;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Audio.AudioV2.Voices;
using ElbeLia.AI.Audio.Analytics;
using ElbeLia.AI.Audio.Voices;
using ElbeLia.AI.Audio.ViewModel;
using Zaldaren.Utility;
using Zaldaren.Wpf;
using Zaldaren.Wpf.Icons;
using System.Windows.Input;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ElbeLia.AI.Audio.AudioV2.ViewModel;

internal class VoicesViewModel : AiAudioService
{
    private const string InteractionSetTaskType = "voice:search";
    private const string SearchLocation = "audio_ai_modal_my_voices";
    private const int MinRefreshDuration = 1500;

    private readonly IAiVoicesManager voicesManager;

    public override AiAudioServiceType ServiceType => AiAudioServiceType.Voices;

    public override string Header => Properties.Resources.AiAudioVoices;

    public override IconType Icon => IconType.Voices;

    public override bool IsTab => false;

    public override AiAudioServiceType? BackToServiceType => AiAudioServiceType.TextToSpeech;

    public override string BackButtonText => string.Empty;

    public override bool HideFooter => false;

    public override bool ShowAddedVoices => true;

    private VoiceTab currentTab;
    public VoiceTab CurrentTab
    {
        get => currentTab;
        set
        {
            // SetField returning false means the tab didn't change, so the dependent notifications
            // and the community fetch are skipped.
            if (!SetField(ref currentTab, value))
            {
                return;
            }

            NotifyPropertyChanged(nameof(CurrentTabViewModel));
            NotifyPropertyChanged(nameof(ShowLoadError));

            if (value == VoiceTab.Community)
            {
                // Called on each switch to the Community tab.
                CommunityTab.EnsureInitialFetch();
            }
        }
    }

    /// <summary>
    /// Any value other than the three named tabs, including Favorites, maps to FavoritesTab.
    /// </summary>
    public VoiceTabViewModel CurrentTabViewModel => CurrentTab switch
    {
        VoiceTab.Zaldaren => ZaldarenTab,
        VoiceTab.Legacy => LegacyTab,
        VoiceTab.Community => CommunityTab,
        _ => FavoritesTab
    };

    public FavoritesVoicesTabViewModel FavoritesTab { get; }
    public ZaldarenVoicesTabViewModel ZaldarenTab { get; }
    public LegacyVoicesTabViewModel LegacyTab { get; }
    public CommunityVoicesTabViewModel CommunityTab { get; }

    public override InteractionSetData InteractionSetData => new()
    {
        Id = analyticsReporter.InteractionSetId,
        WorkflowKey = null,
        TaskType = InteractionSetTaskType,
        ResourceType = InteractionSetResourceType,
        HasSourceContent = false
    };

    public InProductContentId InProductContentId => InProductContentId.VoicesHelp;

    private static readonly TimeSpan RefreshTimeout = TimeSpan.FromSeconds(15);

    public ICommand RefreshCommand { get; }

    private bool isRefreshing;
    public bool IsRefreshing
    {
        get => isRefreshing;
        private set => SetField(ref isRefreshing, value);
    }

    public bool LoadFailed { get; private set; }
    public bool HasVoices { get; private set; }
    /// <summary>
    /// The full-page load error appears only when loading failed and no voices exist, and never on
    /// the Community tab. When voices are present, ShowRefreshError is used instead.
    /// </summary>
    public bool ShowLoadError => LoadFailed && !HasVoices && CurrentTab != VoiceTab.Community;
    public bool ShowRefreshError => LoadFailed && HasVoices;

    public VoicesViewModel(AiAudioDialogViewModel parent, IAiVoicesManager voicesManager, IAiAudioAnalyticsReporter analyticsReporter, AiAnalyticsHelper analyticsHelper)
        : base(parent, analyticsReporter, analyticsHelper)
    {
        this.voicesManager = voicesManager;
        FavoritesTab = new FavoritesVoicesTabViewModel(this, voicesManager);
        ZaldarenTab = new ZaldarenVoicesTabViewModel(this, voicesManager);
        LegacyTab = new LegacyVoicesTabViewModel(this, voicesManager);
        CommunityTab = new CommunityVoicesTabViewModel(this, voicesManager);

        this.voicesManager.VoicesLoaded += OnVoicesLoaded;
        this.voicesManager.FavoritesChanged += OnFavoritesChanged;

        RefreshCommand = new AsyncCommand(RefreshVoicesAsync);
    }

    public void Dispose()
    {
        voicesManager.VoicesLoaded -= OnVoicesLoaded;
        voicesManager.FavoritesChanged -= OnFavoritesChanged;
        CommunityTab.Dispose();
    }

    internal void UseVoice(VoiceBase voice)
    {
        CurrentTabViewModel.OnVoiceUsed(voice);
    }

    internal IDictionary<string, object> GetTabSearchAnalytics(string locationKey,
        IEnumerable<VoiceFilter> filters)
    {
        return analyticsReporter.GetSearchAnalytics(locationKey, SearchLocation,
            filters.Select(f => new FilterAnalyticData(f.Key, GetFilterValue(f.SelectedOption))));
    }

    private void OnVoicesLoaded(object? sender, EventArgs args)
    {
        // Load state is set before the tabs reload. If the current tab is no longer visible after
        // the reload, the page falls back to Favorites.
        SetLoadState(voicesManager.IsError, AreThereVoicesToShow());
        FavoritesTab.Reload();
        ZaldarenTab.Reload();
        LegacyTab.Reload();
        CommunityTab.OnVoicesLoaded();
        if (!CurrentTabViewModel.IsVisible)
        {
            CurrentTab = VoiceTab.Favorites;
        }
    }

    private void OnFavoritesChanged(object? sender, EventArgs args)
    {
        // The existing failure flag is kept, since a favorites change can only alter whether any
        // voices exist.
        SetLoadState(LoadFailed, AreThereVoicesToShow());
        FavoritesTab.Reload();
    }

    private bool AreThereVoicesToShow()
    {
        // Community voices don't count toward HasVoices; only the favorite, Zaldaren and legacy
        // lists are checked.
        return voicesManager.FavoriteVoices.Count > 0 || voicesManager.ZaldarenVoices.Count > 0 || voicesManager.LegacyVoices.Count > 0;
    }

    private void SetLoadState(bool failed, bool voicesToShow)
    {
        // Changes are computed before assigning, so each property is notified only when its value
        // changes. The derived error flags are notified when either one changes.
        var failedChanged = LoadFailed != failed;
        var voicesToShowChanged = HasVoices != voicesToShow;
        LoadFailed = failed;
        HasVoices = voicesToShow;

        if (failedChanged)
        {
            NotifyPropertyChanged(nameof(LoadFailed));
        }

        if (voicesToShowChanged)
        {
            NotifyPropertyChanged(nameof(HasVoices));
        }

        if (failedChanged || voicesToShowChanged)
        {
            NotifyPropertyChanged(nameof(ShowLoadError));
            NotifyPropertyChanged(nameof(ShowRefreshError));
        }
    }

    private async Task RefreshVoicesAsync()
    {
        // A call made while a refresh is running returns immediately.
        if (IsRefreshing)
        {
            return;
        }

        IsRefreshing = true;
        // With voices already shown, the refresh error is cleared up front. With none, a load
        // error stays visible until the manager reports again.
        if (HasVoices)
        {
            SetLoadState(false, HasVoices);
        }

        // Cancellation, including the timeout, is swallowed; other exceptions still propagate
        // after finally resets IsRefreshing.
        try
        {
            // Both tasks start before the await, so the refreshing state lasts at least 1.5
            // seconds even when the reload is faster. The token is cancelled after 15 seconds.
            var minimumDelay = Task.Delay(MinRefreshDuration);
            using var timeoutCts = new CancellationTokenSource(RefreshTimeout);
            var refreshTask = voicesManager.EnsureVoicesLoadedAsync(timeoutCts.Token, force: true);
            // ConfigureAwait(true) resumes on the captured context, so IsRefreshing is reset
            // there.
            await Task.WhenAll(minimumDelay, refreshTask).ConfigureAwait(true);
        }
        catch (OperationCanceledException)
        {
        }
        finally
        {
            IsRefreshing = false;
        }
    }

    private static string GetFilterValue(VoiceFilterOption? voiceFilterOption)
    {
        // A missing selection is reported as "all", the same as the All option.
        return voiceFilterOption == null || voiceFilterOption.IsAll ? "all" : voiceFilterOption.AnalyticsValue;
    }
}
