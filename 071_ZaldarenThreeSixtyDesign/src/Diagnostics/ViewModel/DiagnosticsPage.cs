/*
 * Backs a diagnostics page whose state lives in observable properties, including tabs for API
 * tests, logs, internal tools and tools. ShowAsync selects a tab and starts a polling timer that
 * fetches recent diagnostic log messages while the Logs tab is current. It also loads API service
 * overrides and per-endpoint logging settings, reads the system network-logging state, and then
 * runs the API tests. Hide cancels any running Wharf route discovery and asks whether to save
 * edited overrides. It then validates and saves them together with logging settings, and stops the
 * timer. The async loaders treat a fresh list instance as a token and apply their results only if
 * that same instance is still assigned and the page is not disposed, so a later load or a disposal
 * wins.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Zaldaren.Caching;
using Zaldaren.Configuration;
using Zaldaren.Doubles.Windows;
using Zaldaren.IO;
using Zaldaren.ThreeSixty.Design.Logging.ViewModel;
using Zaldaren.ThreeSixty.Design.Properties;
using Zaldaren.ThreeSixty.Design.ViewModel;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Model.InstallerService;
using Zaldaren.ThreeSixty.Remoting.Model;
using Zaldaren.Wpf;
using Zaldaren.Wpf.Properties;
using Zaldaren.Wpf.View;
using Microsoft.VisualStudio.Threading;
using Newtonsoft.Json;
using Serilog;
using StreamJsonRpc;
using DesignResources = Zaldaren.ThreeSixty.Design.Properties.Resources;
using MessageBoxImage = System.Windows.MessageBoxImage;
using Strings = Zaldaren.Wpf.Properties.Resources;
using IDiagnostics = Zaldaren.ThreeSixty.Model.IDiagnostics;
using IApiUriConfigurations = Zaldaren.ThreeSixty.Model.IApiUriConfigurations;
using CacheType = Zaldaren.Caching.CacheType;
using ToolTipIcon = System.Windows.Forms.ToolTipIcon;

namespace Zaldaren.ThreeSixty.Design.Diagnostics.ViewModel
{
    /// <summary>
    /// Loaders and the Wharf fill check isDisposed after each await, so results that arrive after
    /// Dispose are dropped instead of being applied to the page.
    /// </summary>
    public sealed class DiagnosticsPage : NotifyPropertyChangedSource, IDiagnosticsPage, IDisposable
    {
        /// <summary>
        /// Applied to both the width and the height of the loading animation in the constructor.
        /// </summary>
        private const int LoadingAnimationDimension = 16;
        /// <summary>
        /// Delay the timer callback uses when it reschedules itself. The callback reschedules on
        /// every run, including runs where the Logs tab is not current and no fetch happens.
        /// </summary>
        private const int LogCheckIntervalSeconds = 2;
        /// <summary>
        /// Custom .NET format with a 24-hour hour and no leading zero, so a local time of 9:05:07
        /// PM renders as 21:05:07 and 9:05:07 AM renders as 9:05:07.
        /// </summary>
        private const string LogMessageTimestampFormatString = "H:mm:ss";

        private bool inStorylineViewMode;
        private int testProgressValue;
        private bool isClearCacheOptionsSelectAllChecked;
        private IList<IApiServiceOverrideViewModel>? apiServiceOverrides;
        private string wharfStatus = string.Empty;
        /// <summary>
        /// Starts as an empty array, so CopyMessagesToClipboard's Any check has a sequence to test
        /// before the first poll has run.
        /// </summary>
        private IEnumerable<ILogMessageViewModel> recentDiagnosticLogMessages = Array.Empty<ILogMessageViewModel>();
        private IList<IDetailedApiLoggingViewModel>? detailedApiLogging;
        private DiagnosticsTab currentTab;
        private DiagnosticsSubTab currentSubTab;
        private ITimer? diagnosticLogMessageTimer;
        /// <summary>
        /// Configurations from the last completed detailed-logging load. The field is null while a
        /// load is pending, and in that case SaveApiSettingsAsync writes no endpoint settings.
        /// </summary>
        private List<ApiUriConfiguration>? endpointConfigurations;
        /// <summary>
        /// Snapshot of the override URIs by service name as they were loaded, with null stored as
        /// empty. AreApiServiceOverridesDirty compares each row's current effective value against
        /// this snapshot.
        /// </summary>
        private Dictionary<string, string>? originalApiServiceOverrides;
        private bool enableNetworkLogging;
        /// <summary>
        /// Incremented by every user change to network logging. ShowAsync and the failure path
        /// compare it with a captured value so that a stale result cannot overwrite a newer choice.
        /// </summary>
        private int networkLoggingRequest;
        private bool isDisposed;
        /// <summary>
        /// Non-null only while a Wharf discovery is running. CanFillFromWharf uses it to block a
        /// second run, and Hide and Dispose cancel the discovery through it.
        /// </summary>
        private CancellationTokenSource? wharfDiscoveryCancellation;

        /// <summary>
        /// Held as the concrete type so that property setters can ask it to re-query
        /// CanFillFromWharf.
        /// </summary>
        private readonly AsyncCommand fillFromWharfCommand;
        private readonly SemaphoreSlim diagnosticLogCheckSemaphore = new(1);
        private readonly IWharfRouteDiscovery wharfRouteDiscovery;
        private readonly INetworkEnvironmentSettingsSource networkEnvironmentSettings;
        private readonly JoinableTaskFactory joinableTaskFactory;
        private readonly IDiagnostics diagnostics;
        private readonly IApiDiagnosticProvider apiDiagnosticProvider;
        private readonly IApiGroupDefinitionProvider apiGroupDefinitionProvider;
        private readonly IWpfLinkMessageBox messageBox;
        private readonly IWaitCursor waitCursor;
        private readonly IClipboard clipboard;
        private readonly ITimerFactory timerFactory;
        private readonly ISerializer serializer;
        private readonly ITrayNotifier trayNotifier;
        private readonly IApiUriConfigurations apiUriConfigurations;
        private readonly IRemotingService remotingService;
        private readonly IInstallerProcess installerProcess;
        private readonly ILogger logger;

        /// <summary>
        /// Last sub-tab chosen under each tab, written by the CurrentSubTab setter, so switching
        /// back to a tab restores the sub-tab that was open there.
        /// </summary>
        private readonly Dictionary<DiagnosticsTab,
            DiagnosticsSubTab>
            currentSubTabByTab = new();

        /// <summary>
        /// Sub-tabs belonging to each tab, in display order. A sub-tab's position in its list is
        /// the index exposed by SelectedLogsSubTab and SelectedInternalToolsSubTab. Tabs with empty
        /// lists fall back to the first DiagnosticsSubTab value in GetDefaultSubTab.
        /// </summary>
        private readonly Dictionary<DiagnosticsTab,
                List<DiagnosticsSubTab>>
            tabHierarchy = new()
            {
                {
                    DiagnosticsTab.ApiTests,
                    new List<DiagnosticsSubTab>()
                },
                {
                    DiagnosticsTab.Logs,
                    new List<DiagnosticsSubTab>
                    {
                        DiagnosticsSubTab.LogsLatestMessages,
                        DiagnosticsSubTab.LogsOptions
                    }
                },
                {
                    DiagnosticsTab.InternalTools,
                    new List<DiagnosticsSubTab>
                    {
                        DiagnosticsSubTab.InternalToolsLocalData,
                        DiagnosticsSubTab.InternalToolsApiOverrides
                    }
                },
                {
                    DiagnosticsTab.Tools,
                    new List<DiagnosticsSubTab>()
                }
            };

        /// <summary>
        /// Stores the dependencies, builds the commands and sets the starting tab. Feature
        /// availability is read only here, so AreInternalDiagnosticToolsEnabled keeps the value it
        /// had at construction.
        /// </summary>
        public DiagnosticsPage(
            IFeatureService featureService,
            IDiagnostics diagnostics,
            IApiDiagnosticProvider apiDiagnosticProvider,
            IApiGroupDefinitionProvider apiGroupDefinitionProvider,
            IWpfLinkMessageBox messageBox,
            IWaitCursor waitCursor,
            ILoadingAnimation loadingAnimation,
            IClipboard clipboard,
            ITimerFactory timerFactory,
            ISerializer serializer,
            IUrlHandler urlHandler,
            IInProductContent inProductContent,
            ITrayNotifier trayNotifier,
            IApiUriConfigurations apiUriConfigurations,
            IRemotingService remotingService,
            IExportLogsDialog exportLogsDialog,
            IInstallerProcess installerProcess,
            ILogger logger,
            IWharfRouteDiscovery wharfRouteDiscovery,
            INetworkEnvironmentSettingsSource networkEnvironmentSettings,
            JoinableTaskFactory joinableTaskFactory)
        {
            this.diagnostics = diagnostics;
            this.apiDiagnosticProvider = apiDiagnosticProvider;
            this.apiGroupDefinitionProvider = apiGroupDefinitionProvider;
            this.messageBox = messageBox;
            this.waitCursor = waitCursor;
            this.clipboard = clipboard;
            this.timerFactory = timerFactory;
            this.serializer = serializer;
            this.trayNotifier = trayNotifier;
            this.apiUriConfigurations = apiUriConfigurations;
            this.remotingService = remotingService;
            this.installerProcess = installerProcess;
            this.logger = logger;
            this.wharfRouteDiscovery = wharfRouteDiscovery;
            this.networkEnvironmentSettings = networkEnvironmentSettings;
            this.joinableTaskFactory = joinableTaskFactory;
            // The Wharf fill command is gated by CanFillFromWharf, which is re-queried whenever
            // the view mode, the override rows or the discovery state changes.
            fillFromWharfCommand = new AsyncCommand(FillFromWharfAsync, CanFillFromWharf);
            ExportLogsDialog = exportLogsDialog;
            AreInternalDiagnosticToolsEnabled =
                featureService.IsAvailable(Features.DiagnosticInternalTools);
            LoadingAnimation = loadingAnimation;
            LoadingAnimation.Width = LoadingAnimationDimension;
            LoadingAnimation.Height = LoadingAnimationDimension;
            ExportLogsCommand = new Command(exportLogsDialog.Show);
            ClearLocalAssetsCommand = new Command(ClearLocalAssets);
            ClearCacheCommand = new Command(ClearCache);
            CopyResultsToClipboardCommand = new Command(CopyResultsToClipboard);
            SelectAllCacheOptionsCommand = new Command(SelectAllCacheOptions);
            UpdateSelectAllCacheOptionsStateCommand = new Command(UpdateSelectAllCacheOptionsState);
            CopyMessagesToClipboardCommand = new Command(CopyMessagesToClipboard);
            DeleteLogsCommand = new Command(DeleteLogsAsync);
            ClearMessagesCommand = new AsyncCommand(ClearMessagesAsync);
            RefreshCommand = new AsyncCommand(ShowAsync);
            // The learn-more URL is resolved each time the command runs rather than once at
            // construction.
            ConnectionFailureLearnMoreCommand = new Command(() =>
            {
                var link = inProductContent.GetUrl(InProductContentId.ConnectionFailureLearnMore, false);
                urlHandler.Open(new Uri(link), true);
            });
            // One entry per CacheType value, all unchecked at start. The view edits this
            // dictionary in place, and ClearLocalAssets passes it on unchanged.
            ClearCacheOptions = EnumHelper.GetValues<CacheType>()
                .Select(cacheType => (cacheType, value: false))
                .ToDictionary(x => x.cacheType, x => x.value);
            // Progress events set TestProgressValue, whose setter also raises OverallStatus so the
            // summary status is recomputed as the tests advance.
            this.apiDiagnosticProvider.TestProgress +=
                (_, args) => TestProgressValue = args.Value;
            // Re-raises provider property changes under the same names, so bindings to members
            // that read through the provider refresh with it.
            this.apiDiagnosticProvider.PropertyChanged +=
                (_, args) => OnPropertyChanged(args.PropertyName);
            // The tab is set before the sub-tab because the CurrentSubTab setter validates against
            // CurrentTab. ApiTests has no sub-tabs, so the InternalToolsLocalData request is
            // replaced by GetDefaultSubTab(ApiTests).
            CurrentTab = DiagnosticsTab.ApiTests;
            CurrentSubTab = DiagnosticsSubTab.InternalToolsLocalData;
        }

        public event EventHandler? Shown;

        public event EventHandler? Hidden;

        /// <summary>
        /// Controls the casing of the tab labels and is one of the Wharf fill preconditions, so a
        /// change re-notifies both.
        /// </summary>
        public bool InStorylineViewMode
        {
            get => inStorylineViewMode;
            set
            {
                if (inStorylineViewMode == value) return;

                inStorylineViewMode = value;
                NotifyPropertyChanged(nameof(InStorylineViewMode));
                fillFromWharfCommand?.NotifyCanExecuteChanged();
                // Tab labels are built fresh in their getters, so raising their names is enough
                // for bindings to pick up the new casing.
                foreach (string tabPropertyName in TabPropertyNames) NotifyPropertyChanged(tabPropertyName);
            }
        }

        /// <summary>
        /// Sets isDisposed before cancelling, so a Wharf fill or a loader that resumes after an
        /// await sees the flag and skips updating the page.
        /// </summary>
        public void Dispose()
        {
            isDisposed = true;
            wharfDiscoveryCancellation?.Cancel();
            diagnosticLogCheckSemaphore.Dispose();
            diagnosticLogMessageTimer?.Dispose();
        }

        public bool AreInternalDiagnosticToolsEnabled { get; }

        public IExportLogsDialog ExportLogsDialog { get; }

        public IApiDiagnosticGroup[] ApiDiagnosticGroups => apiDiagnosticProvider.ApiDiagnosticGroups;

        /// <summary>
        /// True only on the Logs tab's options sub-tab. The tab and sub-tab setters re-raise it
        /// through NotifyButtonsVisibilityChange.
        /// </summary>
        public bool IsDeleteLogFilesButtonVisible =>
            CurrentTab == DiagnosticsTab.Logs && CurrentSubTab == DiagnosticsSubTab.LogsOptions;

        /// <summary>
        /// True only on the Logs tab's latest-messages sub-tab, re-raised together with the
        /// delete-button flag.
        /// </summary>
        public bool IsCopyDiagnosticMessagesToClipboardButtonVisible => CurrentTab == DiagnosticsTab.Logs
            && CurrentSubTab == DiagnosticsSubTab.LogsLatestMessages;

        /// <summary>
        /// Parameterless overload, also used by RefreshCommand, that opens the API tests tab.
        /// </summary>
        public Task ShowAsync() => ShowAsync(DiagnosticsTab.ApiTests, DiagnosticsSubTab.InternalToolsLocalData);

        /// <summary>
        /// Sets the tab first, then replaces the polling timer, starts both loaders, syncs the
        /// network-logging state and finally runs the API tests. The Shown event fires before the
        /// tests start, so handlers do not wait for the tests to finish.
        /// </summary>
        public async Task ShowAsync(DiagnosticsTab destinationTab, DiagnosticsSubTab destinationSubTab)
        {
            CurrentTab = destinationTab;
            CurrentSubTab = destinationSubTab;
            // Each show disposes any existing timer before creating a new one; Hide disposes the
            // current timer.
            diagnosticLogMessageTimer?.Dispose();
            CreateAndStartLogCheckTimer();
            // Both loaders run without being awaited so the tests below do not wait for them. Each
            // loader guards its own results with its list-identity token.
            InitializeCurrentApiServiceOverridesAsync().ForceExceptionsToForeground();
            InitializeCurrentDetailedApiLoggingAsync().ForceExceptionsToForeground();
            // Captures the request counter before awaiting. If the user toggles logging meanwhile,
            // the counter moves and the queried state is discarded. For example, 3 is captured, a
            // toggle makes it 4, and the reply is then ignored.
            var loggingRequest = networkLoggingRequest;
            var networkLoggingEnabled = await diagnostics.IsSystemNetworkLoggingEnabledAsync()
                .ConfigureAwait(true);
            // Assigning through the property calls SetSystemNetworkLoggingAsync. If the reported
            // state differs from the field, that also issues the matching enable or disable call
            // and increments the counter.
            if (loggingRequest == networkLoggingRequest) EnableNetworkLogging = networkLoggingEnabled;
            NotifyShown();
            // Starts the tests on a thread-pool thread. ConfigureAwait(true) resumes on the
            // captured context once they complete.
            await Task.Run(apiDiagnosticProvider.StartApiTestsAsync).ConfigureAwait(true);
        }

        /// <summary>
        /// Returns false, leaving the page open, when the user chose to save overrides but a row
        /// reports an error. Otherwise it returns true after starting any save and stopping the
        /// timer.
        /// </summary>
        public bool Hide()
        {
            wharfDiscoveryCancellation?.Cancel();

            // Prompts only when the overrides differ from the loaded snapshot. If the user
            // declines, overrides are not saved, but dirty detailed-logging settings still are.
            var saveApiOverrides = NeedApiUriOverrideSave();
            if (saveApiOverrides || IsDetailedApiLoggingDirty())
            {
                if (saveApiOverrides && !ValidateApiUriOverrides())
                {
                    messageBox.Show(Strings.Save, Strings.InvalidApiUriOverrides);
                    return false;
                }

                // The save runs without being awaited, so the page is reported hidden before the
                // save and its restart prompt finish.
                SaveApiSettingsAsync(saveApiOverrides).ForceExceptionsToForeground();
            }

            NotifyHidden();
            diagnosticLogMessageTimer?.Dispose();
            // Clearing the field turns ForceLogCheck and the callback's reschedule into no-ops
            // until the next ShowAsync creates a timer.
            diagnosticLogMessageTimer = null;
            return true;
        }

        /// <summary>
        /// Updates the field and notifies before calling the service, so the checkbox reflects the
        /// choice at once. If the call fails, the value is reverted, the error is logged and the
        /// user is told.
        /// </summary>
        private async Task SetSystemNetworkLoggingAsync(bool value)
        {
            if (enableNetworkLogging == value) return;

            enableNetworkLogging = value;
            // This request's number; the failure path compares it with the counter before
            // reverting.
            var request = ++networkLoggingRequest;
            NotifyPropertyChanged(nameof(EnableNetworkLogging));

            try
            {
                if (value)
                    await diagnostics.EnableSystemNetworkLoggingAsync()
                        .ConfigureAwait(true);
                else
                    await diagnostics.DisableSystemNetworkLoggingAsync()
                        .ConfigureAwait(true);
            }
            catch (Exception exception)
            {
                // Reverts only if no later toggle has happened. Otherwise the later request owns
                // the displayed value. For example, if request 5 fails after request 6 has begun,
                // the field keeps request 6's value.
                if (request == networkLoggingRequest)
                {
                    enableNetworkLogging = !value;
                    NotifyPropertyChanged(nameof(EnableNetworkLogging));
                }

                logger.Error(exception, "Error occurred while trying to {Action} system network logging",
                    value ? "enable" : "disable");
                messageBox.Show(Strings.Landara, Strings.AnErrorOccurred, LinkMessageBoxButtons.OK,
                    MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Builds one logging row per API group from the endpoint configurations fetched as JSON.
        /// While the fetch is pending, an empty list is shown and endpointConfigurations is null.
        /// </summary>
        private async Task InitializeCurrentDetailedApiLoggingAsync()
        {
            // Set to loading state
            List<IDetailedApiLoggingViewModel> loadingRows = [];
            DetailedApiLogging = loadingRows;
            endpointConfigurations = null;
            
            // Load configuration
            string json = await apiUriConfigurations.GetApiUriConfigurationsAsync().ConfigureAwait(true);
            List<ApiUriConfiguration> configurations = serializer.Deserialize<List<ApiUriConfiguration>>(json);

            // Abort if disposed or superseded
            if (isDisposed || !ReferenceEquals(loadingRows, DetailedApiLogging)) return;

            // Populate view models
            var apiUris = configurations.ToDictionary(config => config.ApiName);
            // Stored only once the load is known to be current. SaveApiSettingsAsync later writes
            // these same objects back with updated LoggerEnabled values.
            endpointConfigurations = configurations;
            // Maps each group id to the endpoint names whose logging switch it controls. An
            // unlisted group id throws ArgumentOutOfRangeException, and a listed name absent from
            // the configuration throws KeyNotFoundException from the dictionary indexer.
            DetailedApiLogging = apiGroupDefinitionProvider.GetApiGroupDefinitions()
                .Select<ApiGroupDefinition, IDetailedApiLoggingViewModel>(definition => definition.GroupId switch
                {
                    ApiGroupDefinitionIds.ContentLibraryCharacters => new DetailedApiLoggingViewModel(
                        definition.GroupFriendlyName,
                        [
                            apiUris["ContentLibraryCharactersStatus"],
                            apiUris["ContentLibraryCharacters"]
                        ]),
                    ApiGroupDefinitionIds.ContentLibraryMedia => new DetailedApiLoggingViewModel(
                        definition.GroupFriendlyName,
                        [
                            apiUris["StockMediaStatus"],
                            apiUris["StockMedia"]
                        ]),
                    ApiGroupDefinitionIds.ContentLibraryTemplates => new DetailedApiLoggingViewModel(
                        definition.GroupFriendlyName,
                        [
                            apiUris["ContentLibraryTemplatesStatus"],
                            apiUris["ContentLibraryTemplates"]
                        ]),
                    ApiGroupDefinitionIds.DesktopAppsAndUpdates => new DetailedApiLoggingViewModel(
                        definition.GroupFriendlyName,
                        [
                            apiUris["ProductsStatus"],
                            apiUris["Products"]
                        ]),
                    ApiGroupDefinitionIds.Notifications => new DetailedApiLoggingViewModel(
                        definition.GroupFriendlyName,
                        [
                            apiUris["Notifications"]
                        ]),
                    ApiGroupDefinitionIds.PublishToZaldarenThreeSixty => new DetailedApiLoggingViewModel(
                        definition.GroupFriendlyName,
                        [
                            apiUris["ReviewStatus"],
                            apiUris["ReviewItems"]
                        ]),
                    ApiGroupDefinitionIds.PublishToReachThreeSixty => new DetailedApiLoggingViewModel(
                        definition.GroupFriendlyName,
                        [
                            apiUris["ReachThreeSixtyCourses"],
                            apiUris["ReachThreeSixtyUploads"]
                        ]),
                    ApiGroupDefinitionIds.RemoteFeatures => new DetailedApiLoggingViewModel(
                        definition.GroupFriendlyName,
                        [
                            apiUris["RemoteFeatures"]
                        ]),
                    ApiGroupDefinitionIds.TeamSlides => new DetailedApiLoggingViewModel(
                        definition.GroupFriendlyName,
                        [
                            apiUris["TeamSlidesStatus"],
                            apiUris["TeamSlidesFolders"],
                            apiUris["TeamSlidesTemplates"]
                        ]),
                    ApiGroupDefinitionIds.UserAuthentication => new DetailedApiLoggingViewModel(
                        definition.GroupFriendlyName,
                        [
                            apiUris["ZaldarenIdStatus"],
                            apiUris["Authentication"],
                            apiUris["Subscriptions"],
                            apiUris["SubscriptionTeam"]
                        ]),
                    _ => throw new ArgumentOutOfRangeException()
                }).ToList();
        }

        /// <summary>
        /// Called after the tab changes, so the remembered or default sub-tab of the new tab
        /// becomes current.
        /// </summary>
        private void UpdateCurrentSubTab() => CurrentSubTab = GetLastSetSubTab(CurrentTab);

        /// <summary>
        /// Falls back to the tab's default when nothing has been remembered for the tab yet.
        /// </summary>
        private DiagnosticsSubTab GetLastSetSubTab(DiagnosticsTab tab) =>
            currentSubTabByTab.TryGetValue(tab, out DiagnosticsSubTab lastSubTab)
                ? lastSubTab
                : GetDefaultSubTab(tab);

        /// <summary>
        /// False for a tab missing from tabHierarchy and for any tab whose list is empty.
        /// </summary>
        private bool IsChildOf(DiagnosticsSubTab subTab, DiagnosticsTab tab) =>
            tabHierarchy.TryGetValue(tab, out List<DiagnosticsSubTab>? children) && children.Contains(subTab);

        /// <summary>
        /// Returns the first listed sub-tab, or, for a tab with no sub-tabs, the first
        /// DiagnosticsSubTab value from EnumHelper. The indexer throws KeyNotFoundException for a
        /// tab that is absent from tabHierarchy.
        /// </summary>
        private DiagnosticsSubTab GetDefaultSubTab(DiagnosticsTab tab) =>
            tabHierarchy[tab].DefaultIfEmpty(EnumHelper.GetValues<DiagnosticsSubTab>().First()).First();

        /// <summary>
        /// Setter order matters. The field is updated before UpdateCurrentSubTab, because the
        /// CurrentSubTab setter checks membership against the new tab.
        /// </summary>
        public DiagnosticsTab CurrentTab
        {
            get => currentTab;
            set
            {
                if (currentTab == value) return;

                currentTab = value;
                NotifyPropertyChanged(nameof(CurrentTab));
                NotifyPropertyChanged(nameof(SelectedTab));
                UpdateCurrentSubTab();
                NotifyButtonsVisibilityChange();
            }
        }

        public DiagnosticsSubTab CurrentSubTab
        {
            get => currentSubTab;
            set
            {
                // A sub-tab that is not under the current tab is coerced to that tab's default.
                // For example, setting LogsOptions while on InternalTools stores
                // InternalToolsLocalData.
                if (!IsChildOf(value, CurrentTab)) value = GetDefaultSubTab(CurrentTab);

                if (currentSubTab == value) return;

                currentSubTab = value;
                // Remembered under the current tab, including the fallback value for tabs that
                // have no sub-tabs.
                currentSubTabByTab[CurrentTab] = value;
                NotifyPropertyChanged(nameof(CurrentSubTab));
                // Both index properties are raised because either one may now report a different
                // remembered sub-tab.
                NotifyPropertyChanged(nameof(SelectedLogsSubTab));
                NotifyPropertyChanged(nameof(SelectedInternalToolsSubTab));
                NotifyButtonsVisibilityChange();
            }
        }

        /// <summary>
        /// Exposes the tab as its enum integer for index-based tab controls. A set value is cast
        /// straight to DiagnosticsTab.
        /// </summary>
        public int SelectedTab
        {
            get => (int)CurrentTab;
            set
            {
                CurrentTab = (DiagnosticsTab)value;
                // Raised even when the tab did not change, so a bound control re-reads the current
                // value.
                NotifyPropertyChanged(nameof(SelectedTab));
            }
        }

        /// <summary>
        /// Index of the sub-tab remembered for Logs, whether or not Logs is the current tab.
        /// </summary>
        public int SelectedLogsSubTab
        {
            get => GetSubTabIndex(DiagnosticsTab.Logs);
            set => UpdateSubTabFromIndex(DiagnosticsTab.Logs, value);
        }

        public int SelectedInternalToolsSubTab
        {
            get => GetSubTabIndex(DiagnosticsTab.InternalTools);
            set => UpdateSubTabFromIndex(DiagnosticsTab.InternalTools, value);
        }

        /// <summary>
        /// Ignores writes for a tab that is not current, so an index pushed by a hidden tab control
        /// does not change the sub-tab of the visible tab.
        /// </summary>
        private void UpdateSubTabFromIndex(DiagnosticsTab tab, int value)
        {
            if (CurrentTab != tab) return;

            DiagnosticsSubTab newSubTab = GetDiagnosticsSubTabFromIndex(tab, value);

            if (newSubTab == CurrentSubTab) return;

            CurrentSubTab = newSubTab;
        }

        /// <summary>
        /// An index that is negative or past the end yields LogsLatestMessages. For InternalTools,
        /// index 5 gives LogsLatestMessages, which is not a child, so the CurrentSubTab setter
        /// turns it into InternalToolsLocalData.
        /// </summary>
        private DiagnosticsSubTab GetDiagnosticsSubTabFromIndex(DiagnosticsTab tab, int subTabIndex)
        {
            if (subTabIndex < 0) return DiagnosticsSubTab.LogsLatestMessages;
            if (!tabHierarchy.TryGetValue(tab, out List<DiagnosticsSubTab>? subTabs) || subTabIndex >= subTabs.Count)
                return DiagnosticsSubTab.LogsLatestMessages;

            return subTabs[subTabIndex];
        }

        /// <summary>
        /// Position of the tab's remembered or default sub-tab in tabHierarchy, with IndexOf's -1
        /// clamped to 0. For example, Logs with LogsOptions remembered gives 1, and a tab never
        /// visited gives 0.
        /// </summary>
        private int GetSubTabIndex(DiagnosticsTab tab)
        {
            if (!tabHierarchy.TryGetValue(tab, out List<DiagnosticsSubTab>? subTabs)) return 0;

            DiagnosticsSubTab lastSubTab = GetLastSetSubTab(tab);
            var subTabIndex = subTabs.IndexOf(lastSubTab);

            return Math.Max(0, subTabIndex);
        }

        /// <summary>
        /// A new view model is built on each read, so the label casing follows InStorylineViewMode
        /// whenever the property name is raised again.
        /// </summary>
        public CustomTabItemViewModel StatusTab => new()
        {
            TabName = GetTabFormat(Strings.Status),
            StockImageIcon = Resources.StockImages.Status
        };

        public CustomTabItemViewModel LogsTab => new()
        {
            TabName = GetTabFormat(Strings.Logs),
            StockImageIcon = Resources.StockImages.Logs
        };

        public CustomTabItemViewModel InternalToolsTab => new()
        {
            TabName = GetTabFormat(Strings.InternalTools),
            StockImageIcon = Resources.StockImages.InternalTools
        };

        public CustomTabItemViewModel CacheTab => new()
        {
            TabName = GetTabFormat(Strings.Cache),
            StockImageIcon = Resources.StockImages.DeleteSmall
        };

        public CustomTabItemViewModel LatestMessagesSubTab => new()
        {
            TabName = GetTabFormat(Strings.LatestMessages)
        };

        public CustomTabItemViewModel LoggingOptionsSubTab => new()
        {
            TabName = GetTabFormat(Strings.Options)
        };

        public CustomTabItemViewModel LocalDataSubTab => new()
        {
            TabName = GetTabFormat(Strings.LocalData)
        };

        public CustomTabItemViewModel ApiOverridesSubTab => new()
        {
            TabName = GetTabFormat(Strings.ApiOverrides)
        };

        /// <summary>
        /// Property names raised when InStorylineViewMode changes. A label property absent from
        /// this array keeps its old casing in the view.
        /// </summary>
        private static readonly string[] TabPropertyNames =
        {
            nameof(StatusTab),
            nameof(LogsTab),
            nameof(InternalToolsTab),
            nameof(CacheTab),
            nameof(LatestMessagesSubTab),
            nameof(LatestMessagesSubTab),
            nameof(LoggingOptionsSubTab),
            nameof(LocalDataSubTab),
            nameof(ApiOverridesSubTab)
        };

        /// <summary>
        /// Storyline view keeps the resource casing; other modes use invariant upper case, so a
        /// label "Logs" would become "LOGS".
        /// </summary>
        private string GetTabFormat(string tabName) => InStorylineViewMode ? tabName : tabName.ToUpperInvariant();

        public ICommand ConnectionFailureLearnMoreCommand { get; }

        public ILoadingAnimation LoadingAnimation { get; }

        public ICommand ExportLogsCommand { get; }

        public ICommand ClearLocalAssetsCommand { get; }

        public ICommand ClearCacheCommand { get; }

        public ICommand CopyResultsToClipboardCommand { get; }

        /// <summary>
        /// Set by SelectAllCacheOptions and UpdateSelectAllCacheOptionsState; it is not recomputed
        /// when ClearCacheOptions entries change on their own.
        /// </summary>
        public bool IsClearCacheOptionsSelectAllChecked
        {
            get => isClearCacheOptionsSelectAllChecked;
            set
            {
                if (isClearCacheOptionsSelectAllChecked == value) return;

                isClearCacheOptionsSelectAllChecked = value;
                NotifyPropertyChanged(nameof(IsClearCacheOptionsSelectAllChecked));
            }
        }

        /// <summary>
        /// Keys are every CacheType value. The view toggles the values, and the dictionary itself
        /// raises no change notification.
        /// </summary>
        public IDictionary<CacheType, bool> ClearCacheOptions { get; }

        public ICommand SelectAllCacheOptionsCommand { get; }

        public ICommand UpdateSelectAllCacheOptionsStateCommand { get; }

        public ICommand CopyMessagesToClipboardCommand { get; }

        public ICommand DeleteLogsCommand { get; }

        /// <summary>
        /// Holds a deferred LINQ sequence, so the projection and Reverse run again on each
        /// enumeration. Each poll assigns a new sequence, which makes the reference check pass and
        /// raises the notification.
        /// </summary>
        public IEnumerable<ILogMessageViewModel> RecentDiagnosticLogMessages
        {
            get => recentDiagnosticLogMessages;
            set
            {
                if (ReferenceEquals(recentDiagnosticLogMessages, value)) return;
                recentDiagnosticLogMessages = value;
                NotifyPropertyChanged(nameof(RecentDiagnosticLogMessages));
            }
        }

        public ICommand ClearMessagesCommand { get; }

        /// <summary>
        /// Empty while loading, null when the service lacks the overrides method, and otherwise one
        /// row per service. Each change re-queries the Wharf command, since CanFillFromWharf needs
        /// at least one row.
        /// </summary>
        public IList<IApiServiceOverrideViewModel>? ApiServiceOverrides
        {
            get => apiServiceOverrides;
            set
            {
                if (ReferenceEquals(apiServiceOverrides, value)) return;

                apiServiceOverrides = value;
                NotifyPropertyChanged(nameof(ApiServiceOverrides));
                fillFromWharfCommand?.NotifyCanExecuteChanged();
            }
        }

        public ICommand FillFromWharfCommand => fillFromWharfCommand;

        /// <summary>
        /// Has no equality check, so every assignment raises the notification, including assigning
        /// the same text twice.
        /// </summary>
        public string WharfStatus
        {
            get => wharfStatus;
            private set
            {
                wharfStatus = value;
                NotifyPropertyChanged(nameof(WharfStatus));
            }
        }

        /// <summary>
        /// The getter returns the value set optimistically. The setter starts the service call
        /// without awaiting it, and failures surface through ForceExceptionsToForeground.
        /// </summary>
        public bool EnableNetworkLogging
        {
            get => enableNetworkLogging;
            set => SetSystemNetworkLoggingAsync(value).ForceExceptionsToForeground();
        }

        /// <summary>
        /// Compared by reference, so replacing it with a new list supersedes any load still in
        /// flight.
        /// </summary>
        public IList<IDetailedApiLoggingViewModel>? DetailedApiLogging
        {
            get => detailedApiLogging;
            set
            {
                if (ReferenceEquals(detailedApiLogging, value)) return;
                detailedApiLogging = value;
                NotifyPropertyChanged(nameof(DetailedApiLogging));
            }
        }

        public ICommand RefreshCommand { get; }

        /// <summary>
        /// Private setter fed by the provider's TestProgress event; each change also re-raises
        /// OverallStatus.
        /// </summary>
        public int TestProgressValue
        {
            get => testProgressValue;
            private set
            {
                if (testProgressValue == value) return;

                testProgressValue = value;
                NotifyPropertyChanged(nameof(TestProgressValue));
                NotifyPropertyChanged(nameof(OverallStatus));
            }
        }

        /// <summary>
        /// Loading takes precedence over Failure, and Success needs neither. One group loading and
        /// one failed gives Loading. An empty group array gives Success.
        /// </summary>
        public ApiDiagnosticStatus OverallStatus
        {
            get
            {
                if (ApiDiagnosticGroups.Any(apiDiagnosticGroup =>
                    apiDiagnosticGroup.DiagnosticStatus == ApiDiagnosticStatus.Loading))
                    return ApiDiagnosticStatus.Loading;

                if (ApiDiagnosticGroups.Any(apiDiagnosticGroup =>
                    apiDiagnosticGroup.DiagnosticStatus == ApiDiagnosticStatus.Failure))
                    return ApiDiagnosticStatus.Failure;

                return ApiDiagnosticStatus.Success;
            }
        }

        /// <summary>
        /// The callback fetches and shows messages only while the Logs tab is current, then
        /// schedules its own next run. ForceLogCheck requests an immediate first run with a zero
        /// due time.
        /// </summary>
        private void CreateAndStartLogCheckTimer()
        {
            diagnosticLogMessageTimer = timerFactory.Create(async () =>
            {
                if (CurrentTab == DiagnosticsTab.Logs)
                {
                    // The reply is JSON, and Deserialize enforces NetworkFailureLogMessage's
                    // required-member attributes.
                    string json = await diagnostics.GetRecentDiagnosticLogMessagesAsync().ConfigureAwait(true);
                    NetworkFailureLogMessage[] messages =
                        serializer.Deserialize<NetworkFailureLogMessage[]>(json);
                    // Messages are shown in reverse of the order returned, with timestamps
                    // converted to local time before formatting.
                    RecentDiagnosticLogMessages = messages.Select(message =>
                            new LogMessageViewModel(GetHumanReadableMessageType(message.MessageType),
                                message.Uri,
                                message.Message,
                                message.Timestamp.ToLocalTime().ToString(LogMessageTimestampFormatString)))
                        .Reverse();
                }

                // Each run schedules the next one. After Hide nulls the field, the conditional
                // call does nothing, so the polling chain ends.
                diagnosticLogMessageTimer?.Change(TimeSpan.FromSeconds(LogCheckIntervalSeconds));
            });
            ForceLogCheck();
        }

        /// <summary>
        /// Loads the service overrides and builds the dirty-check snapshot and the editable rows
        /// from the same configuration list, so every row has a snapshot entry.
        /// </summary>
        private async Task InitializeCurrentApiServiceOverridesAsync()
        {
            // Clears any Wharf result from an earlier show so a stale count is not displayed.
            WharfStatus = string.Empty;
            List<IApiServiceOverrideViewModel> loadingRows = [];
            ApiServiceOverrides = loadingRows;

            string json;
            try
            {
                json = await apiUriConfigurations.GetApiServiceConfigurationsAsync().ConfigureAwait(true);
            }
            catch (RemoteMethodNotFoundException exception)
            {
                logger.Information(exception, "The desktop service does not support API service overrides");
                if (!isDisposed && ReferenceEquals(loadingRows, ApiServiceOverrides))
                    ApiServiceOverrides = null;
                return;
            }

            if (isDisposed || !ReferenceEquals(loadingRows, ApiServiceOverrides)) return;

            var configurations = serializer.Deserialize<List<ApiServiceConfiguration>>(json);
            // The snapshot is taken before the rows are assigned. ToDictionary throws
            // ArgumentException on a duplicate service name.
            originalApiServiceOverrides = configurations.ToDictionary(
                config => config.ServiceName,
                config => config.OverrideUriValue ?? string.Empty);
            ApiServiceOverrides = configurations.Select(configuration => new ApiServiceOverrideViewModel(
                    configuration.ServiceName,
                    configuration.DefaultUriValue,
                    configuration.OverrideUriValue))
                .Cast<IApiServiceOverrideViewModel>()
                .ToList();
        }

        /// <summary>
        /// ApiServiceOverrides?.Count &gt; 0 is false both for null and for the empty loading list,
        /// so the fill waits until rows exist.
        /// </summary>
        private bool CanFillFromWharf()
        {
            return !isDisposed && wharfDiscoveryCancellation is null && InStorylineViewMode
                && networkEnvironmentSettings.UseStage && ApiServiceOverrides?.Count > 0;
        }

        /// <summary>
        /// Discovers Wharf routes and writes each matching route into its override row, but only
        /// into rows the user has not edited since the fill started. WharfStatus reports progress,
        /// the filled count, unavailability or, after a cancel, nothing.
        /// </summary>
        private async Task FillFromWharfAsync()
        {
            if (!CanFillFromWharf()) return;

            // Disposed when the method exits, after the finally block has already cleared the
            // field that points to it.
            using var cancellation = new CancellationTokenSource();
            wharfDiscoveryCancellation = cancellation;
            IList<IApiServiceOverrideViewModel>? overrides = ApiServiceOverrides;
            // Snapshot of each row's values at the start, used below to skip rows the user changed
            // while discovery was running.
            var originalOverrides = overrides!.ToDictionary(
                row => row,
                row => (row.OverrideUri, row.UseOverride));
            fillFromWharfCommand.NotifyCanExecuteChanged();

            try
            {
                WharfStatus = DesignResources.WharfRoutesLoading;

                // The TaskScheduler.Default await moves discovery onto a thread-pool thread.
                // JoinAsync then waits for it through the JoinableTaskFactory.
                JoinableTask<IReadOnlyList<WharfApiRoute>> discoveryTask =
                    joinableTaskFactory.RunAsync(async () =>
                    {
                        await TaskScheduler.Default;
                        return await wharfRouteDiscovery.DiscoverAsync(cancellation.Token).ConfigureAwait(false);
                    });
                IReadOnlyList<WharfApiRoute> routes =
                    await discoveryTask.JoinAsync().ConfigureAwait(true);
                // A discovery that finished after Hide or Dispose cancelled it is routed to the
                // cancellation handler instead of being applied.
                cancellation.Token.ThrowIfCancellationRequested();

                // Also abandons the fill if stage mode was turned off or the rows were reloaded
                // during discovery.
                if (isDisposed || !networkEnvironmentSettings.UseStage || !ReferenceEquals(overrides, ApiServiceOverrides))
                    return;

                var filledOverrides = 0;
                foreach (IApiServiceOverrideViewModel row in overrides)
                {
                    // SingleOrDefault throws InvalidOperationException if more than one route
                    // matches a row.
                    WharfApiRoute? route = routes.SingleOrDefault(route => route.Matches(row));
                    // Skips rows with no matching route and rows whose URI or override flag
                    // differs from the starting snapshot.
                    if (route is null || !originalOverrides.TryGetValue(row, out (string OverrideUri, bool UseOverride) original)
                        || row.OverrideUri != original.OverrideUri || row.UseOverride != original.UseOverride)
                        continue;

                    // Trailing slashes are trimmed, so a route ending in "/api/" is stored ending
                    // in "/api". The override is then switched on.
                    row.OverrideUri = route.GetOverrideUri(row).AbsoluteUri.TrimEnd('/');
                    row.UseOverride = true;
                    filledOverrides++;
                }

                WharfStatus = string.Format(DesignResources.WharfRoutesFilled, filledOverrides);
            }
            catch (OperationCanceledException)
            {
                // If this method's token was not cancelled, the cancellation came from elsewhere
                // and is reported as unavailable. If it was cancelled, the status is cleared only
                // while the same rows are still shown.
                if (!cancellation.IsCancellationRequested)
                    WharfStatus = DesignResources.WharfRoutesUnavailable;
                else if (!isDisposed && ReferenceEquals(overrides, ApiServiceOverrides))
                    WharfStatus = string.Empty;
            }
            catch (Exception exception) when (exception is
                HttpRequestException or JsonException or InvalidDataException
                or FormatException or InvalidCastException)
            {
                logger.Warning(exception, "Could not fill API overrides from Wharf");
                WharfStatus = DesignResources.WharfRoutesUnavailable;
            }
            finally
            {
                // Runs on every exit path, re-enabling the command and letting Hide or Dispose see
                // that no discovery is running.
                wharfDiscoveryCancellation = null;
                fillFromWharfCommand.NotifyCanExecuteChanged();
            }
        }

        /// <summary>
        /// Deletes only the cache types checked in ClearCacheOptions. The wait cursor is released
        /// before the success notification, and any failure is logged and shown to the user.
        /// </summary>
        private async void ClearLocalAssets()
        {
            try
            {
                using (waitCursor.Show())
                {
                    await diagnostics.ClearLocalAssetsAsync(ClearCacheOptions).ConfigureAwait(true);
                }

                trayNotifier.Show(Strings.LocalDataDeletedSuccessfully, true);
            }
            catch (Exception exception)
            {
                logger.Error(exception, "Error occurred while trying to delete local assets");
                messageBox.Show(Strings.Landara, Strings.AnErrorOccurred, LinkMessageBoxButtons.OK,
                    MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// After confirmation, refuses to run while any process named "Storyline" exists. Otherwise
        /// it clears every CacheType regardless of the checkboxes.
        /// </summary>
        private async void ClearCache()
        {
            const LinkMessageBoxButtons buttons = LinkMessageBoxButtons.OKCancel;
            bool? choice = messageBox.Show(Strings.ClearCache,
                Strings.ClearCachePrompt,
                buttons,
                MessageBoxImage.Warning);
            if (choice != true) return;
            Process[] processes = Process.GetProcessesByName("Storyline");
            var storylineIsRunning = processes.Length > 0;
            foreach (var process in processes)
            {
                // The Process objects are needed only for the count, so each one is disposed
                // straight away.
                process.Dispose();
            }

            if (storylineIsRunning)
            {
                messageBox.Show(Strings.StorylineIsRunning,
                    Strings.StorylineIsRunningTryAgain,
                    LinkMessageBoxButtons.OK,
                    MessageBoxImage.Error);
                return;
            }

            try
            {
                using IDisposable cursor = waitCursor.Show();
                // Built from the enum values rather than ClearCacheOptions, so the user's checkbox
                // choices do not narrow this clear.
                var cacheTypesToClear = new Dictionary<CacheType, bool>();
                foreach (var cacheType in EnumHelper.GetValues<CacheType>())
                {
                    cacheTypesToClear[cacheType] = true;
                }

                await diagnostics.ClearLocalAssetsAsync(cacheTypesToClear).ConfigureAwait(true);
                trayNotifier.Show(Strings.LocalDataDeletedSuccessfully, true);
            }
            catch (Exception exception)
            {
                logger.Error(exception, "Error occurred while trying to clear caches");
                messageBox.Show(Strings.Landara, Strings.AnErrorOccurred, LinkMessageBoxButtons.OK,
                    MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// True only when the overrides are dirty and the user confirms the save prompt.
        /// </summary>
        private bool NeedApiUriOverrideSave()
        {
            if (AreApiServiceOverridesDirty())
            {
                const LinkMessageBoxButtons buttons = LinkMessageBoxButtons.OKCancel;
                bool? choice = messageBox.Show(Strings.Save,
                    Strings.SaveApiUriOverrides,
                    buttons,
                    MessageBoxImage.Question);

                if (choice == true) return true;
            }

            return false;
        }

        /// <summary>
        /// An absent list counts as valid. Otherwise every row must report a null or empty Error.
        /// </summary>
        private bool ValidateApiUriOverrides()
        {
            return ApiServiceOverrides?.All(apiServiceOverride => string.IsNullOrEmpty(apiServiceOverride.Error)) ??
                   true;
        }

        /// <summary>
        /// Writes overrides and endpoint logging settings, then offers a restart. Any exception is
        /// logged and reported instead of being thrown to Hide.
        /// </summary>
        private async Task SaveApiSettingsAsync(bool saveApiOverrides)
        {
            try
            {
                // Dirtiness is checked again here, and overrides are serialized with the effective
                // URI, which is empty when a row's override is switched off.
                string? overridesJson = saveApiOverrides && AreApiServiceOverridesDirty()
                    ? serializer.Serialize(ApiServiceOverrides!.Select(viewModel => new ApiServiceConfiguration
                    {
                        ServiceName = viewModel.ServiceName,
                        DefaultUriValue = viewModel.DefaultUri,
                        OverrideUriValue = GetOverrideUri(viewModel)
                    }).ToList())
                    : null;

                // Each configuration takes the logging flag of the first row whose ApiKeys contain
                // its name. A configuration with no such row gets null.
                endpointConfigurations?.ForEach(configuration =>
                    configuration.LoggerEnabled = DetailedApiLogging?
                        .FirstOrDefault(x => x.ApiKeys.Contains(configuration.ApiName))?.LoggingEnabled);

                // Endpoint settings are written whenever a load has completed, even if only the
                // overrides changed.
                var endpointConfigurationsJson = endpointConfigurations != null
                    ? serializer.Serialize(endpointConfigurations)
                    : null;

                if (overridesJson != null) await apiUriConfigurations.SetApiServiceConfigurationsAsync(overridesJson)
                    .ConfigureAwait(true);

                if (endpointConfigurationsJson != null)
                    await apiUriConfigurations.SetApiUriConfigurationsAsync(endpointConfigurationsJson)
                        .ConfigureAwait(true);

                // Shown after the writes, even when both JSON strings are null.
                if (messageBox.Show(Strings.RestartRequired,
                        Strings.RestartDesktopServicePrompt,
                        LinkMessageBoxButtons.OKCancel,
                        MessageBoxImage.Warning) == true)
                {
                    // After calling Kill on the remoting service, network logging is enabled again
                    // through diagnostics when the page shows it as on.
                    remotingService.Kill(false);
                    if (EnableNetworkLogging)
                        await diagnostics.EnableSystemNetworkLoggingAsync().ConfigureAwait(true);
                }
            }
            catch (Exception exception)
            {
                logger.Error(exception, "Error occurred while trying to save API URI overrides");
                messageBox.Show(Strings.Landara, Strings.AnErrorOccurred, LinkMessageBoxButtons.OK,
                    MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Compares each row's effective URI with the snapshot. A loaded "x" whose override is
        /// unticked becomes "" and counts as dirty. A URI typed with the override unticked stays ""
        /// against "" and does not count.
        /// </summary>
        private bool AreApiServiceOverridesDirty() =>
            ApiServiceOverrides?.Any(apiServiceOverride =>
                GetOverrideUri(apiServiceOverride) !=
                originalApiServiceOverrides![apiServiceOverride.ServiceName]) ?? false;

        /// <summary>
        /// Empty when the override is off or its URI is null; this matches how the snapshot stores
        /// missing values.
        /// </summary>
        private static string GetOverrideUri(IApiServiceOverrideViewModel apiServiceOverride) =>
            apiServiceOverride.UseOverride ? apiServiceOverride.OverrideUri ?? string.Empty : string.Empty;

        /// <summary>
        /// False when the rows are null or none reports IsDirty.
        /// </summary>
        private bool IsDetailedApiLoggingDirty() => DetailedApiLogging?.Any(model => model.IsDirty) ?? false;

        private void CopyResultsToClipboard()
        {
            // One text summary per diagnostic group, joined with the platform newline.
            var textSummaries = string.Join(Environment.NewLine,
                ApiDiagnosticGroups.Select(apiDiagnosticGroup => apiDiagnosticGroup.GetTextSummary()));
            clipboard.SetDataObject(textSummaries, false);

            trayNotifier.Show(Strings.DiagnosticInformationCopiedToClipboard, true);
        }

        private void CopyMessagesToClipboard()
        {
            // Does nothing when there are no messages, so no empty text is copied and no
            // notification appears.
            if (RecentDiagnosticLogMessages.Any() == false) return;

            // Enumerating again rebuilds the deferred message view models before they are
            // formatted.
            var plainTexts = string.Join(Environment.NewLine,
                RecentDiagnosticLogMessages.Select(GetLogMessagePlainText));
            clipboard.SetDataObject(plainTexts, false);

            trayNotifier.Show(Strings.DiagnosticMessagesCopiedToClipboard, true);
        }

        /// <summary>
        /// After confirmation, deletes the desktop logs and, only if that succeeds, the installer
        /// logs. The tray message reports full or partial success, and exceptions are logged and
        /// shown.
        /// </summary>
        private async void DeleteLogsAsync()
        {
            const LinkMessageBoxButtons buttons = LinkMessageBoxButtons.YesNo;
            bool? choice = messageBox.Show(Strings.DeleteLogs,
                Strings.DeleteLogsPrompt, buttons,
                MessageBoxImage.Warning);
            if (choice != true) return;

            try
            {
                using (waitCursor.Show())
                {
                    var shouldExitInstallerService = false;

                    // In debug builds the installer service may not be running;
                    // start it so that its logs can be deleted too.
                    if (BuildConfiguration.IsDebug)
                    {
                        // The && short-circuits, so StartAsync runs only when the installer is not
                        // already running. The flag is true only if this method started it.
                        shouldExitInstallerService = !installerProcess.GetStatus().IsRunning &&
                                                     await installerProcess.StartAsync().ConfigureAwait(true) ==
                                                     InstallerProcessStartResult.Success;
                    }

                    try
                    {
                        var successfullyDeletedDesktopLogs = await diagnostics.DeleteLogsAsync().ConfigureAwait(true);
                        // Installer deletion is skipped when desktop deletion fails, and the
                        // warning message then covers both.
                        if (successfullyDeletedDesktopLogs)
                            successfullyDeletedDesktopLogs =
                                await installerProcess.DeleteLogsAsync().ConfigureAwait(true);
                        (string Message, ToolTipIcon Icon) messageWithIcon = successfullyDeletedDesktopLogs
                            ? (Strings.AllLogsDeletedSuccessfully, ToolTipIcon.Info)
                            : (Strings.SomeLogsFailedToDelete, ToolTipIcon.Warning);

                        trayNotifier.Show(Strings.Landara, messageWithIcon.Message, true,
                            null,
                            messageWithIcon.Icon);
                    }
                    finally
                    {
                        // Stops the installer only if this method started it, and does so even
                        // when deletion threw.
                        if (BuildConfiguration.IsDebug && shouldExitInstallerService)
                            await installerProcess.StopAsync().ConfigureAwait(true);
                    }
                }
            }
            catch (Exception exception)
            {
                logger.Error(exception, "Error occurred while trying to cleanup logs");
                messageBox.Show(Strings.Landara, Strings.AnErrorOccurred, LinkMessageBoxButtons.OK,
                    MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Clears the messages on the service side, then forces an immediate poll, which fetches
        /// only while the Logs tab is current.
        /// </summary>
        private async Task ClearMessagesAsync()
        {
            await diagnostics.ClearDiagnosticLogMessagesAsync().ConfigureAwait(true);
            if (isDisposed) return;

            ForceLogCheck();
            NotifyPropertyChanged(nameof(RecentDiagnosticLogMessages));
        }

        private void SelectAllCacheOptions()
        {
            // Toggles the selection: if every option is checked, all are unchecked; otherwise all
            // are checked. For example, 2 of 3 checked becomes 3 of 3.
            bool allChecked = !GetClearCacheOptionsSelectAllCheckState();
            foreach (var cacheType in EnumHelper.GetValues<CacheType>()) ClearCacheOptions[cacheType] = allChecked;

            IsClearCacheOptionsSelectAllChecked = allChecked;

            // Raised by hand because changing dictionary values raises no notification of its own.
            NotifyPropertyChanged(nameof(ClearCacheOptions));
        }

        private void UpdateSelectAllCacheOptionsState() =>
            IsClearCacheOptionsSelectAllChecked = GetClearCacheOptionsSelectAllCheckState();

        /// <summary>
        /// All returns true for an empty dictionary.
        /// </summary>
        private bool GetClearCacheOptionsSelectAllCheckState() =>
            ClearCacheOptions.All(kv => kv.Value);

        /// <summary>
        /// A message with Title "T", Uri null and Message "m" at 9:05:07 renders as "[9:05:07] T: ;
        /// m".
        /// </summary>
        private static string GetLogMessagePlainText(ILogMessageViewModel message)
            => $"[{message.Timestamp}] {message.Title}: {message.Uri}; {message.Message}";

        /// <summary>
        /// A zero due time requests an immediate callback. It does nothing when there is no timer,
        /// which is the case after Hide.
        /// </summary>
        private void ForceLogCheck() => diagnosticLogMessageTimer?.Change(TimeSpan.FromSeconds(0));

        private string GetHumanReadableMessageType(DiagnosticLogMessageType messageType)
        {
            // Unknown maps to an empty title. A value outside the listed cases throws, and the
            // exception escapes the poll before it reschedules.
            return messageType switch
            {
                DiagnosticLogMessageType.Unknown => string.Empty,
                DiagnosticLogMessageType.NetworkRequestFailed => Strings.NetworkRequestFailed,
                DiagnosticLogMessageType.DownloadFailed => Strings.DownloadFailed,
                DiagnosticLogMessageType.SyncFailed => Strings.SyncFailed,
                _ => throw new ArgumentOutOfRangeException(nameof(messageType), messageType, null)
            };
        }

        private void NotifyShown()
        {
            OnShown(EventArgs.Empty);
        }

        private void OnShown(EventArgs eventArgs)
        {
            Shown?.Invoke(this, eventArgs);
        }

        private void NotifyHidden()
        {
            OnHidden(EventArgs.Empty);
        }

        private void OnHidden(EventArgs eventArgs)
        {
            Hidden?.Invoke(this, eventArgs);
        }

        /// <summary>
        /// Newtonsoft contract for polled messages. Required.Always makes a missing or null value
        /// fail deserialization. Uri must be present but may be null.
        /// </summary>
        private sealed class NetworkFailureLogMessage
        {
            [JsonProperty(Required = Required.Always)]
            public DiagnosticLogMessageType MessageType { get; set; }

            [JsonProperty(Required = Required.Always)]
            public string Message { get; set; } = null!;

            [JsonProperty(Required = Required.AllowNull)]
            public string? Uri { get; set; }

            [JsonProperty(Required = Required.Always)]
            public DateTimeOffset Timestamp { get; set; }
        }

        /// <summary>
        /// Both visibility flags depend on the tab and the sub-tab, so the setters of both raise
        /// them.
        /// </summary>
        private void NotifyButtonsVisibilityChange()
        {
            NotifyPropertyChanged(nameof(IsDeleteLogFilesButtonVisible));
            NotifyPropertyChanged(nameof(IsCopyDiagnosticMessagesToClipboardButtonVisible));
        }
    }
}
