using System.Reactive.Concurrency;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using Zaldaren;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Accessibility;
using Zaldaren.Design.Accessibility.Utility;
using Zaldaren.Design.Commands;
using Zaldaren.Design.ErrorList.Commands;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Utility;
using Zaldaren.Wpf;
using SelectAllCommand = Zaldaren.Design.ErrorList.Commands.SelectAllCommand;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Design.Properties;
using Autofac;
using Microsoft.VisualStudio.Threading;

namespace Zaldaren.Design.ErrorList.ViewModel
{
    /// <summary>A view model for a list of accessibility issues.</summary>
    public sealed class AccessibilityIssueListViewModel : NotifyPropertyChangedSource, IErrorListViewModel, IDisposable
    {
        /// <summary>The delay before the accessibility check is run, in milliseconds.</summary>
        public const int ReportIssuesDelay = 500;

        /// <summary>The minimum width of the <see cref="AccessibilityIssueViewModel.Instances"/> column.</summary>
        private const int InstancesColumnMinWidth = 260;

        /// <summary>The width of the margins around the headers of the instances.</summary>
        private const int InstancesHeaderMargin = 6;

        /// <summary>
        /// The minimum width for the <see cref="AccessibilityIssueViewModel.InstanceCountText"/> column.
        /// </summary>
        private const int DefaultInstanceCountWidth = 100;
        
        /// <summary>
        /// The minimum width for the <see cref="StatusColumnWidth"/> column.
        /// </summary>
        private const int DefaultStatusColumnWidth = 90;
        
        /// <summary>
        /// The minimum width for the <see cref="AccessibilityIssueViewModel.StatusText"/> column.
        /// </summary>
        private const int DefaultStatusTextWidth = 60;
        
        /// <summary>
        /// The width of the margins within the <see cref="StatusColumnWidth"/> column.
        /// </summary>
        private const int StatusColumnIconWidth = 30;

        /// <summary>
        /// The width of the margins within the <see cref="StatusColumnWidth"/> column.
        /// </summary>
        private const int StatusColumnTextMargin = 26;

        /// <summary>
        /// The minimum width for the <see cref="StatusLevelGridWidth"/> column.
        /// </summary>
        private const int DefaultStatusLevelGridWidth = 184;
        
        /// <summary>
        /// The width of the <see cref="AccessibilityIssueViewModel.ConformanceLevelName"/> column.
        /// </summary>
        private const int LevelColumnWidth = 68;

        /// <summary>
        /// The width of the margins around the <see cref="AccessibilityIssueViewModel.StatusText"/> and
        /// <see cref="AccessibilityIssueViewModel.ConformanceLevelName"/> columns.
        /// </summary>
        private const int StatusLevelGridMargin = 26;

        /// <summary>
        /// The width of the margins on the text of passed issues.
        /// </summary>
        private const int PassedIssueTextMargin = 22;

        /// <summary>The maximum number of search strings to include in the list.</summary>
        private const int MaxSearchStringCount = 20;

        /// <summary>The dispatcher of the main thread.</summary>
        private readonly Dispatcher dispatcher;

        /// <summary>A flag indicating whether the filter is currently being cleared.</summary>
        private bool clearingFilter;

        /// <summary>A flag indicating whether the status should be shown.</summary>
        private bool showStatus;

        /// <summary>A flag indicating whether the list is currently loading.</summary>
        private bool isLoading;

        /// <summary>A flag indicating whether the initial load of issues is complete.</summary>
        private bool initialLoadComplete;

        /// <summary>A flag indicating whether the user is currently typing in the search text.</summary>
        private bool isSearching;

        /// <summary>A flag indicating whether the error list is currently floating.</summary>
        private bool isFloating;

        /// <summary>The scope of the error list.</summary>
        private ErrorListScope scope;

        /// <summary>A flag indicating whether hidden issues should be shown.</summary>
        private bool showHidden;

        /// <summary>A flag indicating whether the error list is currently collapsed.</summary>
        private bool isCollapsed = true;

        /// <summary>A flag indicating whether passed checks should be shown.</summary>
        private bool showPassedChecks = true;

        /// <summary>A flag indicating whether warnings should be shown.</summary>
        private bool showWarningChecks = true;

        /// <summary>A flag indicating whether failed checks should be shown.</summary>
        private bool showFailedChecks = true;

        /// <summary>A flag indicating whether Level A issues should be shown.</summary>
        private bool showLevelA = true;

        /// <summary>A flag indicating whether Level AA issues should be shown.</summary>
        private bool showLevelAA = true;

        /// <summary>A flag indicating whether Level AAA issues should be shown.</summary>
        private bool showLevelAAA = true;

        /// <summary>A flag indicating whether non-conforming issues should be shown.</summary>
        private bool showLevelNone = true;

        /// <summary>A flag indicating whether accessibility issues should be shown.</summary>
        private bool showAccessibilityCategory = true;

        /// <summary>A flag indicating whether layout issues should be shown.</summary>
        private bool showLayoutCategory = true;

        /// <summary>The sort requested by the user.</summary>
        private AccessibilityIssueListSort sort;

        /// <summary>A flag indicating whether the sort is status-ascending.</summary>
        private bool sortStatusAscending = true;

        /// <summary>A flag indicating whether the sort is level-ascending.</summary>
        private bool sortLevelAscending = true;

        /// <summary>A flag indicating whether the sort is issue-ascending.</summary>
        private bool sortIssuesAscending = true;

        /// <summary>A flag indicating whether the sort is instances-ascending.</summary>
        private bool sortInstancesAscending = true;

        /// <summary>A flag indicating whether the filter popup is opening upwards.</summary>
        private bool filterPopupOpeningUpwards;

        /// <summary>The search term entered by the user.</summary>
        private string searchString = string.Empty;

        /// <summary>The search string the user selected from the history dropdown list.</summary>
        private string selectedSearchItem = string.Empty;

        /// <summary>The <see cref="ICollectionView"/> of issues.</summary>
        private ICollectionView issuesCollectionView;

        /// <summary>The cancellation token source for the current load task.</summary>
        private CancellationTokenSource cancellationTokenSource;

        /// <summary>The issue selected by the user, if any.</summary>
        private IIssueViewModel selectedIssue;

        private readonly HashSet<IssueCode> expandedIssueCodes = new();

        /// <summary>The full list of accessibility issues.</summary>
        private readonly ObservableCollection<AccessibilityIssueViewModel> issues = new();

        /// <summary>The list of recent search strings.</summary>
        public ObservableCollection<string> SearchStrings { get; set; } = new();

        /// <summary>A flag indicating whether an accessibility issue report is currently in progress.</summary>
        private bool reportingIssues;

        /// <summary>A timer that can trigger an accessibility check.</summary>
        private readonly System.Threading.Timer reportIssuesTimer;

        /// <summary>A flag indicating whether the <see cref="DataGrid"/> scroll bars are visible.</summary>
        private bool isDataGridScrollBarVisible;

        /// <summary>The desired width of the <see cref="AccessibilityIssueViewModel.InstanceCountText"/> column.</summary>
        private double instanceCountDesiredWidth;

        /// <summary>The desired width of the hide all button column.</summary>
        private double hideAllDesiredWidth;

        /// <summary>The desired width of the <see cref="AccessibilityIssueViewModel.StatusText"/> column.</summary>
        private double statusTextDesiredWidth;

        /// <summary>A dictionary of passed issue codes to group keys.</summary>
        private readonly Dictionary<IssueCode, AccessibilityIssueGroupKey> passedGroupKeys = new();

        /// <summary>A dictionary of failed issue codes to group keys.</summary>
        private readonly Dictionary<IssueCode, AccessibilityIssueGroupKey> failedGroupKeys = new();

        /// <summary>A subscription to the project loaded message.</summary>
        private readonly IDisposable projectFileLoadedSubscription;

        /// <summary>A subscription to the display language updated message.</summary>
        private readonly IDisposable displayLanguageUpdatedSubscription;

        /// <summary>A subscription to the project closed message.</summary>
        private readonly IDisposable projectFileClosedSubscription;

        /// <summary>A subscription to the scene owner changed message.</summary>
        private readonly IDisposable sceneOwnerChangedSubscription;

        /// <summary>A subscription to the scene name changed message.</summary>
        private readonly IDisposable sceneNameChangedSubscription;

        /// <summary>A subscription to the slide owner changed message.</summary>
        private readonly IDisposable slideOwnerChangedSubscription;

        /// <summary>A subscription to the slide name changed message.</summary>
        private readonly IDisposable slideNameChangedSubscription;

        /// <summary>A subscription to the shape owner changed message.</summary>
        private readonly IDisposable shapeOwnerChangedSubscription;

        /// <summary>A subscription to the shape name changed message.</summary>
        private readonly IDisposable shapeNameChangedSubscription;

        /// <summary>A subscription to the shape alt text changed message.</summary>
        private readonly IDisposable shapeAltTextChangedSubscription;

        /// <summary>A subscription to the shape changed message.</summary>
        private readonly IDisposable shapeChangedSubscription;

        /// <summary>A subscription to the shape report issues message.</summary>
        private readonly IDisposable reportIssuesShapeSubscription;

        /// <summary>A subscription to the project report issues message.</summary>
        private readonly IDisposable reportIssuesProjectSubscription;

        /// <summary>A subscription to the trigger changed message.</summary>
        private readonly IDisposable triggerChangedSubscription;

        /// <summary>A subscription to the player properties changed message.</summary>
        private readonly IDisposable playerPropertiesChangedSubscription;

        /// <summary>A subscription to the background playlist added message.</summary>
        private readonly IDisposable backgroundPlaylistAddedSubscription;

        /// <summary>A subscription to the background playlist removed message.</summary>
        private readonly IDisposable backgroundPlaylistRemovedSubscription;

        /// <summary>A subscription to the current scene changed message.</summary>
        private readonly IDisposable projectFileCurrentSceneChangedSubscription;

        /// <summary>A subscription to the current slide changed message.</summary>
        private readonly IDisposable projectFileCurrentSlideChangedSubscription;

        /// <summary>
        /// An event that is raised when focus in the error list should be moved to an issue's group header or
        /// hide all button.
        /// </summary>
        internal event EventHandler<(AccessibilityIssueGroupKey GroupKey, bool FocusHideButton)>? FocusRequested;

        /// <summary>Initializes an instance of the <see cref="AccessibilityIssueListViewModel" /> class.</summary>
        /// <param name="dispatcher">The dispatcher on which to run the class.</param>
        public AccessibilityIssueListViewModel(Dispatcher dispatcher)
        {  
            this.dispatcher = dispatcher;
            ClearFilterCommand = new ClearFilterCommand(this);
            AddSearchStringCommand = new AddSearchStringCommand(this);
            SearchKeyPressCommand = new SearchKeyPressCommand(this);
            SelectAllCommand = new SelectAllCommand();
            ClearSearchCommand = new ClearSearchCommand(this);
            RefreshCommand = new Wpf.Command(LoadIssues);
            ToggleSuppressedCommand = new ToggleSuppressedCommand(this);
            // The timer starts disarmed and fires on a thread pool thread; InvalidateIssues arms
            // it for one shot.
            this.reportIssuesTimer = new System.Threading.Timer(_ => ReportIssues());
            // The no-selection label shows the issue count, so it is renotified on every
            // collection change.
            issues.CollectionChanged +=
                (_, _) => NotifyPropertyChanged(nameof(NoSelectionLabelText));
            InitializeGroupKeys();
            
            // A newly loaded project discards the old rows before loading, so issues from the
            // previous project never appear.
            projectFileLoadedSubscription = ApplicationDispatcher.Messages.Observe<ProjectFileBase<IProject>.Messages.Loaded>()
                .ObserveOn(System.Reactive.Concurrency.DispatcherScheduler.Current)
                .Subscribe(_ =>
                {
                    ClearIssues();
                    LoadIssues();
                });
            
            displayLanguageUpdatedSubscription = ApplicationDispatcher.Messages.Observe<Zaldaren.Globalization.Translation.Messages.DisplayLanguageUpdated>()
                .ObserveOn(System.Reactive.Concurrency.DispatcherScheduler.Current)
                .Subscribe(_ =>
                {
                    // Issue text is localized, so a language change reloads all issues.
                    LoadIssues();
                });
            
            projectFileClosedSubscription = ApplicationDispatcher.Messages.Observe<ProjectFileBase<IProject>.Messages.Closed>()
                .ObserveOn(System.Reactive.Concurrency.DispatcherScheduler.Current)
                .Subscribe(_ => ClearIssues());
            
            reportIssuesProjectSubscription = ApplicationDispatcher.Messages.Observe<Project.Messages.ReportIssues>()
                .ObserveOn(System.Reactive.Concurrency.DispatcherScheduler.Current)
                .Subscribe(_ => InvalidateIssues());
            
            sceneOwnerChangedSubscription = ApplicationDispatcher.Messages.Observe<Scene.Messages.OwnerChanged>()
                .ObserveOn(System.Reactive.Concurrency.DispatcherScheduler.Current)
                .Subscribe(_ => InvalidateIssues());
            
            sceneNameChangedSubscription = ApplicationDispatcher.Messages.Observe<Scene.Messages.NameChanged>()
                .ObserveOn(System.Reactive.Concurrency.DispatcherScheduler.Current)
                .Subscribe(_ => InvalidateIssues());
            
            slideOwnerChangedSubscription = ApplicationDispatcher.Messages.Observe<SlideBase.Messages.OwnerChanged>()
                .ObserveOn(System.Reactive.Concurrency.DispatcherScheduler.Current)
                .Subscribe(_ => InvalidateIssues());
            
            slideNameChangedSubscription = ApplicationDispatcher.Messages.Observe<SlideBase.Messages.NameChanged>()
                .ObserveOn(System.Reactive.Concurrency.DispatcherScheduler.Current)
                .Subscribe(_ => InvalidateIssues());
            
            shapeOwnerChangedSubscription = ApplicationDispatcher.Messages.Observe<Shape.Messages.OwnerChanged>()
                .ObserveOn(System.Reactive.Concurrency.DispatcherScheduler.Current)
                .Subscribe(_ => InvalidateIssues());
            
            shapeNameChangedSubscription = ApplicationDispatcher.Messages.Observe<Shape.Messages.NameChanged>()
                .ObserveOn(System.Reactive.Concurrency.DispatcherScheduler.Current)
                .Subscribe(_ => InvalidateIssues());
            
            shapeAltTextChangedSubscription = ApplicationDispatcher.Messages.Observe<Shape.Messages.AltTextChanged>()
                .ObserveOn(System.Reactive.Concurrency.DispatcherScheduler.Current)
                .Subscribe(_ => InvalidateIssues());
            
            // Text and size changes arrive continually during editing and are throttled to 500 ms
            // before invalidating.
            shapeChangedSubscription = ApplicationDispatcher.Messages.Observe(typeof(Shape.Messages.TextChanged), typeof(Shape.Messages.SizeChanged))
                .OfType<Shape.Messages.IShapeMessage>()
                .Throttle(TimeSpan.FromMilliseconds(500))
                .ObserveOn(System.Reactive.Concurrency.DispatcherScheduler.Current)
                .Subscribe(_ => InvalidateIssues());
            
            reportIssuesShapeSubscription = ApplicationDispatcher.Messages.Observe<Shape.Messages.ReportIssues>()
                .ObserveOn(System.Reactive.Concurrency.DispatcherScheduler.Current)
                .Subscribe(_ => InvalidateIssues());

            // Trigger changes come in bursts and are throttled to 100 ms.
            triggerChangedSubscription = ApplicationDispatcher.Messages.Observe<Triggers.Trigger.Messages.Changed>()
                .Throttle(TimeSpan.FromMilliseconds(100))
                .ObserveOn(System.Reactive.Concurrency.DispatcherScheduler.Current)
                .Subscribe(_ => InvalidateIssues());
            
            playerPropertiesChangedSubscription = ApplicationDispatcher.Messages.Observe<Windows.Forms.Commands.UICommandMessages.EventChanged>()
                .ObserveOn(System.Reactive.Concurrency.DispatcherScheduler.Current)
                .Where(message => ((ProjectEvent)message.EventCode).HasFlag(ProjectEvent.PlayerPropertiesChanged)).Subscribe(_ => InvalidateIssues());
            
            backgroundPlaylistAddedSubscription = ApplicationDispatcher.Messages.Observe<BackgroundAudio.BackgroundPlaylists.Messages.Added>()
                .ObserveOn(System.Reactive.Concurrency.DispatcherScheduler.Current)
                .Subscribe(_ => InvalidateIssues());
            
            backgroundPlaylistRemovedSubscription = ApplicationDispatcher.Messages.Observe<BackgroundAudio.BackgroundPlaylists.Messages.Removed>()
                .ObserveOn(System.Reactive.Concurrency.DispatcherScheduler.Current)
                .Subscribe(_ => InvalidateIssues());
            
            projectFileCurrentSceneChangedSubscription = ApplicationDispatcher.Messages.Observe<Project.Messages.SceneChanged>()
                .ObserveOn(System.Reactive.Concurrency.DispatcherScheduler.Current)
                .Subscribe(_ =>
                {
                    // The current scene matters only for Scene scope, so other scopes skip the
                    // refilter.
                    if (Scope == ErrorListScope.Scene)
                    {
                        RefreshIssues();
                    }
                });
            
            projectFileCurrentSlideChangedSubscription = ApplicationDispatcher.Messages.Observe<Project.Messages.SlideChanged>()
                .ObserveOn(System.Reactive.Concurrency.DispatcherScheduler.Current)
                .Subscribe(_ =>
                {
                    if (Scope == ErrorListScope.Slide)
                    {
                        RefreshIssues();
                    }
                });
        }

        /// <summary>Gets a command to show the issue.</summary>
        public ICommand ShowIssueCommand => null;

        /// <summary>Gets a command to clear the filter.</summary>
        public ICommand ClearFilterCommand { get; }

        /// <summary>Gets a command to add a search string to the list.</summary>
        public ICommand AddSearchStringCommand { get; }

        /// <summary>Gets a command to process the input of the user.</summary>
        public ICommand SearchKeyPressCommand { get; }
        
        /// <summary>Gets a command to select all text.</summary>
        public ICommand SelectAllCommand { get; }
        
        /// <summary>Gets a command to empty the search text.</summary>
        public ICommand ClearSearchCommand { get; }
        
        /// <summary>Gets a command to refresh all issues.</summary>
        public ICommand RefreshCommand { get; }
        
        /// <summary>Gets a command to toggle the visibility of suppressed issues.</summary>
        public ICommand ToggleSuppressedCommand { get; }

        /// <summary>Gets the <see cref="ICollectionView"/> of issues.</summary>
        public ICollectionView IssuesCollectionView
        {
            get
            {
                // The view is created lazily on first access, so bindings and LoadIssues share the
                // same default view over the issues collection.
                InitializeCollectionView();
                return issuesCollectionView;
            }
        }

        /// <summary>Gets or sets the issue selected by the user.</summary>
        public IIssueViewModel? SelectedIssue
        {
            get => selectedIssue;
            set
            {
                // Reference comparison is used because view models are reused across reports;
                // reassigning the same object does not renotify.
                if (ReferenceEquals(selectedIssue, value))
                {
                    return;
                }
                selectedIssue = value;
                NotifyPropertyChanged(nameof(SelectedIssue));
                NotifyPropertyChanged(nameof(SelectedAccessibilityIssue));

                var selectedGroupKey = SelectedAccessibilityIssue?.GroupKey;
                // Every issue is marked as belonging to the selected group or not, so the group
                // header can highlight the selection.
                foreach (var issue in issues)
                {
                    issue.GroupKey.GroupSelected = issue.GroupKey.Equals(selectedGroupKey);
                }
            }
        }

        /// <summary>Gets the selected <see cref="AccessibilityIssueViewModel"/>.</summary>
        public AccessibilityIssueViewModel? SelectedAccessibilityIssue => SelectedIssue as AccessibilityIssueViewModel;

        /// <summary>Gets or sets a flag indicating whether the list is currently loading.</summary>
        public bool IsLoading
        {
            get => isLoading;
            set
            {
                if (isLoading != value)
                {
                    isLoading = value;
                    NotifyPropertyChanged(nameof(IsLoading));
                    NotifyPropertyChanged(nameof(StatusString));
                }
            }
        }

        /// <summary>Gets or sets a flag indicating whether the status should be shown.</summary>
        public bool ShowStatus
        {
            get => showStatus;
            set
            {
                if (showStatus != value)
                {
                    showStatus = value;
                    NotifyPropertyChanged(nameof(StatusString));
                    NotifyPropertyChanged(nameof(ShowStatus));
                }
            }
        }

        /// <summary>Gets the current status displayed to the user.</summary>
        public string StatusString =>
            IsLoading ? Properties.Resources.ErrorListStatusCheckingForIssues : Properties.Resources.ErrorListStatusNoIssuesFound;

        /// <summary>Gets or sets a flag indicating whether the user is currently typing in the search text.</summary>
        public bool IsSearching
        {
            get => isSearching;
            set
            {
                if (isSearching != value)
                {
                    isSearching = value;
                    NotifyPropertyChanged(nameof(IsSearching));
                }
            }
        }

        /// <summary>Gets or sets the search string entered by the user.</summary>
        public string SearchString
        {
            get => searchString;
            set
            {
                // The comparison ignores case, so changing only the case of the search text keeps
                // the old value and does not refilter.
                if (string.Equals(searchString, value, StringComparison.CurrentCultureIgnoreCase))
                {
                    return;
                }
                IsSearching = !string.IsNullOrWhiteSpace(value);
                try
                {
                    searchString = value;
                    NotifyPropertyChanged(nameof(SearchString));
                    NotifyPropertyChanged(nameof(HasSearchString));
                    RefreshIssues();
                }
                finally
                {
                    // IsSearching is reset at Background priority, after the refresh and the
                    // resulting layout have run, so the view sees the flag for the whole refilter.
                    dispatcher.BeginInvoke(() => IsSearching = false, DispatcherPriority.Background);
                }
            }
        }

        /// <summary>Gets a flag indicating whether there is a search string taht has been entered.</summary>
        public bool HasSearchString => !string.IsNullOrEmpty(SearchString);

        /// <summary>Gets the number of suppressed issues.</summary>
        public int SuppressedCount => issues.Count(issue => issue.Suppress);

        /// <summary>Gets or sets the search string the user selected from the history dropdown list.</summary>
        public string SelectedSearchItem
        {
            get => selectedSearchItem;
            set
            {
                if (string.IsNullOrWhiteSpace(value) ||
                    string.Equals(selectedSearchItem, value, StringComparison.CurrentCultureIgnoreCase))
                {
                    return;
                }
                selectedSearchItem = value;
                var existingRow = SearchStrings.FirstOrDefault(text =>
                    text.Equals(selectedSearchItem, StringComparison.CurrentCultureIgnoreCase));
                if (existingRow != null)
                {
                    // Move row to the top
                    SearchStrings.Move(SearchStrings.IndexOf(existingRow), 0);
                }
                else
                {
                    // This inserts the selected item when it is not yet in the history.
                    SearchStrings.Insert(0, selectedSearchItem);
                }
            }
        }

        /// <summary>Gets or sets a flag indicating whether passed checks should be shown.</summary>
        public bool ShowPassedChecks
        {
            get => showPassedChecks;
            set
            {
                if (showPassedChecks == value)
                {
                    return;
                }
                showPassedChecks = value;
                NotifyFilterChanged();
                TrackFilterChanged(nameof(ShowPassedChecks), value.ToString());
            }
        }

        /// <summary>Gets or sets a flag indicating whether warnings should be shown.</summary>
        public bool ShowWarningChecks
        {
            get => showWarningChecks;
            set
            {
                if (showWarningChecks == value)
                {
                    return;
                }
                showWarningChecks = value;
                NotifyFilterChanged();
                TrackFilterChanged(nameof(ShowWarningChecks), value.ToString());
            }
        }

        /// <summary>Gets or sets a flag indicating whether failed checks should be shown.</summary>
        public bool ShowFailedChecks
        {
            get => showFailedChecks;
            set
            {
                if (showFailedChecks == value)
                {
                    return;
                }
                showFailedChecks = value;
                NotifyFilterChanged();
                TrackFilterChanged(nameof(ShowFailedChecks), value.ToString());
            }
        }

        /// <summary>Gets or sets a flag indicating whether Level A issues should be shown.</summary>
        public bool ShowLevelA
        {
            get => showLevelA;
            set
            {
                if (showLevelA == value)
                {
                    return;
                }
                showLevelA = value;
                NotifyFilterChanged();
                TrackFilterChanged(nameof(ShowLevelA), value.ToString());
            }
        }

        /// <summary>Gets or sets a flag indicating whether Level AA issues should be shown.</summary>
        public bool ShowLevelAA
        {
            get => showLevelAA;
            set
            {
                if (showLevelAA == value)
                {
                    return;
                }
                showLevelAA = value;
                NotifyFilterChanged();
                TrackFilterChanged(nameof(ShowLevelAA), value.ToString());
            }
        }

        /// <summary>Gets or sets a flag indicating whether Level AAA issues should be shown.</summary>
        public bool ShowLevelAAA
        {
            get => showLevelAAA;
            set
            {
                if (showLevelAAA == value)
                {
                    return;
                }
                showLevelAAA = value;
                NotifyFilterChanged();
                TrackFilterChanged(nameof(ShowLevelAAA), value.ToString());
            }
        }

        /// <summary>Gets or sets a flag indicating whether non-conforming issues should be shown.</summary>
        public bool ShowLevelNone
        {
            get => showLevelNone;
            set
            {
                if (showLevelNone == value)
                {
                    return;
                }
                showLevelNone = value;
                NotifyFilterChanged();
                TrackFilterChanged(nameof(ShowLevelNone), value.ToString());
            }
        }

        /// <summary>Gets or sets a flag indicating whether accessibility issues should be shown.</summary>
        public bool ShowAccessibilityCategory
        {
            get => showAccessibilityCategory;
            set
            {
                if (showAccessibilityCategory == value)
                {
                    return;
                }
                showAccessibilityCategory = value;
                NotifyFilterChanged();
                TrackFilterChanged(nameof(ShowAccessibilityCategory), value.ToString());
            }
        }
        
        /// <summary>Gets or sets a flag indicating whether layout issues should be shown.</summary>
        public bool ShowLayoutCategory
        {
            get => showLayoutCategory;
            set
            {
                if (showLayoutCategory == value)
                {
                    return;
                }
                showLayoutCategory = value;
                NotifyFilterChanged();
                TrackFilterChanged(nameof(ShowLayoutCategory), value.ToString());
            }
        }

        /// <summary>Gets or sets the scope of the error list.</summary>
        public ErrorListScope Scope
        {
            get => scope;
            set
            {
                if (scope == value || clearingFilter)
                {
                    return;
                }
                scope = value;
                NotifyFilterChanged();
                TrackFilterChanged(nameof(Scope), value.ToString());
            }
        }

        /// <summary>Gets a flag indicating whether the filter button is enabled.</summary>
        public bool IsFilterButtonEnabled => !string.IsNullOrEmpty(FilterCount);

        /// <summary>Gets a string indicating how many filters are in effect.</summary>
        public string FilterCount
        {
            get
            {
                int activeFilterCount = default;
                if (!ShowPassedChecks)
                {
                    activeFilterCount++;
                }
                if (!ShowWarningChecks)
                {
                    activeFilterCount++;
                }
                if (!ShowFailedChecks)
                {
                    activeFilterCount++;
                }
                if (!ShowLevelA)
                {
                    activeFilterCount++;
                }
                if (!ShowLevelAA)
                {
                    activeFilterCount++;
                }
                if (!ShowLevelAAA)
                {
                    activeFilterCount++;
                }
                if (!ShowLevelNone)
                {
                    activeFilterCount++;
                }
                // The category flags count only while layout issues are available, matching
                // LoadState and SaveState, which also skip them otherwise.
                if (Features.AccessibilityCheckerLayoutIssues.IsAvailable())
                {
                    if (!ShowAccessibilityCategory)
                    {
                        activeFilterCount++;
                    }
                    if (!ShowLayoutCategory)
                    {
                        activeFilterCount++;
                    }
                }
                // Any scope narrower than the whole project counts as one active filter.
                if (Scope != ErrorListScope.Project)
                {
                    activeFilterCount++;
                }
                // No active filters gives an empty string, which also disables the filter button.
                return activeFilterCount > 0 ? activeFilterCount.ToString() : string.Empty;
            }
        }

        /// <summary>Gets or sets a flag indicating whether hidden issues should be shown.</summary>
        public bool ShowHidden
        {
            get => showHidden;
            set
            {
                if (showHidden == value)
                {
                    return;
                }
                // A suppressed issue is deselected before hidden issues are filtered out, because
                // it would otherwise stay selected while invisible.
                if (!value)
                {
                    if (SelectedAccessibilityIssue?.Suppress ?? false)
                    {
                        SelectedIssue = null;
                    }
                }
                showHidden = value;
                NotifyPropertyChanged(nameof(ShowHidden));
                TrackFilterChanged(nameof(ShowHidden), value.ToString());
                RefreshIssues();
            }
        }

        /// <summary>Gets or sets the sort requested by the user.</summary>
        public AccessibilityIssueListSort Sort
        {
            get => sort;
            set
            {
                if (sort == value)
                {
                    return;
                }
                sort = value;
                NotifyPropertyChanged(nameof(Sort));
                TrackAnalytics("acc-checker-sort-changed", ("acc-checker-sort-value", value.ToString()));
                ApplySort();
            }
        }

        /// <summary>Gets or sets a flag indicating whether the sort is status-ascending.</summary>
        public bool SortStatusAscending
        {
            get => sortStatusAscending;
            set
            {
                // Setting a direction while another column is the sort only switches the sort to
                // that column and keeps the column's stored direction.
                if (Sort != AccessibilityIssueListSort.Status)
                {
                    Sort = AccessibilityIssueListSort.Status;
                    return;
                }
                if (sortStatusAscending == value)
                {
                    return;
                }
                sortStatusAscending = value;
                NotifyPropertyChanged(nameof(SortStatusAscending));
                ApplySort();
            }
        }

        /// <summary>Gets or sets a flag indicating whether the sort is level-ascending.</summary>
        public bool SortLevelAscending
        {
            get => sortLevelAscending;
            set
            {
                if (Sort != AccessibilityIssueListSort.Level)
                {
                    Sort = AccessibilityIssueListSort.Level;
                    return;
                }
                if (sortLevelAscending == value)
                {
                    return;
                }
                sortLevelAscending = value;
                NotifyPropertyChanged(nameof(SortLevelAscending));
                ApplySort();
            }
        }

        /// <summary>Gets or sets a flag indicating whether the sort is issue-ascending.</summary>
        public bool SortIssuesAscending
        {
            get => sortIssuesAscending;
            set
            {
                if (Sort != AccessibilityIssueListSort.Issues)
                {
                    Sort = AccessibilityIssueListSort.Issues;
                    return;
                }
                if (sortIssuesAscending == value)
                {
                    return;
                }
                sortIssuesAscending = value;
                NotifyPropertyChanged(nameof(SortIssuesAscending));
                ApplySort();
            }
        }

        /// <summary>Gets or sets a flag indicating whether the sort is instances-ascending.</summary>
        public bool SortInstancesAscending
        {
            get => sortInstancesAscending;
            set
            {
                if (Sort != AccessibilityIssueListSort.Instances)
                {
                    Sort = AccessibilityIssueListSort.Instances;
                    return;
                }
                if (sortInstancesAscending == value)
                {
                    return;
                }
                sortInstancesAscending = value;
                NotifyPropertyChanged(nameof(SortInstancesAscending));
                ApplySort();
            }
        }
        
        /// <summary>Gets or sets a flag indicating whether the filter popup is opening upwards.</summary>
        public bool FilterPopupOpeningUpwards
        {
            get => filterPopupOpeningUpwards;
            set
            {
                if (filterPopupOpeningUpwards == value)
                {
                    return;
                }
                filterPopupOpeningUpwards = value;
                NotifyPropertyChanged(nameof(FilterPopupOpeningUpwards));
            }
        }

        /// <summary>Gets the text displayed when no issue has been selected.</summary>
        public string NoSelectionLabelText
        {
            get
            {
                // Only issues that IncludeInCount accepts are counted; exactly one uses the
                // singular wording, and zero uses the plural format.
                var issueCount = issues.Count(issue => issue.IncludeInCount());
                return issueCount == 1
                    ? Properties.Resources.AccessibilityListNoSelectionLabelSingular
                    : string.Format(Properties.Resources.AccessibilityListNoSelectionLabelFormatString, issueCount);
            }
        }
        
        /// <summary>Gets a flag indicating whether layout accessibility issues are enabled.</summary>
        public bool ShowLayoutIssues => Features.AccessibilityCheckerLayoutIssues.IsAvailable();
        
        /// <summary>Gets or sets a flag indicating whether the <see cref="DataGrid"/> scroll bars are visible.</summary>
        public bool IsDataGridScrollBarVisible
        {
            get => isDataGridScrollBarVisible;
            set
            {
                if (isDataGridScrollBarVisible == value)
                {
                    return;
                }
                isDataGridScrollBarVisible = value;
                NotifyPropertyChanged(nameof(IsDataGridScrollBarVisible));
            }
        }
        
        /// <summary>Gets the width of the <see cref="AccessibilityIssueViewModel.Instances"/> column.</summary>
        public double InstancesColumnWidth => Math.Max(InstancesColumnMinWidth, instanceCountDesiredWidth + hideAllDesiredWidth);
        
        /// <summary>
        /// Gets the width of <see cref="InstancesColumnWidth"/> extended to accommodate the header.
        /// </summary>
        public GridLength InstancesColumnHeaderWidth => new GridLength(InstancesColumnWidth + InstancesHeaderMargin);

        /// <summary>Gets the maximum width of <see cref="AccessibilityIssueViewModel.InstanceCountText"/>.</summary>
        public GridLength InstanceCountTextWidth =>
            new GridLength(Math.Max(DefaultInstanceCountWidth, instanceCountDesiredWidth));
        
        /// <summary>Gets the maximum width for the <see cref="StatusTextWidth"/> column.</summary>
        public double StatusColumnWidth =>
            Math.Max(DefaultStatusColumnWidth, StatusTextWidth.Value + StatusColumnIconWidth);

        /// <summary>Gets the maximum width of <see cref="AccessibilityIssueViewModel.StatusText"/>.</summary>
        public GridLength StatusTextWidth =>
            new GridLength(Math.Max(DefaultStatusTextWidth, statusTextDesiredWidth + StatusColumnTextMargin));

        /// <summary>Gets the maximum width of the grid containing only the status and level columns.</summary>
        public double StatusLevelGridWidth =>
            Math.Max(DefaultStatusLevelGridWidth, StatusColumnWidth + LevelColumnWidth + StatusLevelGridMargin);
        
        /// <summary>Gets the left margin of the description of a passed issue.</summary>
        internal double PassedIssueTextLeftMargin => StatusColumnWidth + LevelColumnWidth + PassedIssueTextMargin;
        
        /// <summary>Gets the left margin of the description of an issue that didn't pass.</summary>
        internal double IssueTextLeftMargin => StatusColumnWidth + LevelColumnWidth;

        /// <summary>Adds a new row to the list of search strings.</summary>
        /// <param name="newSearchString">The new search string.</param>
        public void AddSearchString(string? newSearchString)
        {
            if (string.IsNullOrWhiteSpace(newSearchString))
            {
                return;
            }

            var existingRow =
                SearchStrings.FirstOrDefault(text => text.Equals(newSearchString, StringComparison.CurrentCultureIgnoreCase));
            if (existingRow != null)
            {
                int rowIndex = SearchStrings.IndexOf(existingRow);
                if (rowIndex != 0)
                {
                    SearchStrings.Move(rowIndex, 0);
                }
            }
            else
            {
                SearchStrings.Insert(0, newSearchString);
            }

            // The history is capped at MaxSearchStringCount (20) entries; new entries go to the
            // top, so the trim removes from the end of the kept range.
            while (SearchStrings.Count > MaxSearchStringCount)
            {
                // With 21 entries this removes index 20, the last and oldest entry.
                SearchStrings.RemoveAt(MaxSearchStringCount);
            }
        }
        
        /// <summary>Whether the error list panel is shown: expanded or floating.</summary>
        public bool IsPanelOpen => !isCollapsed || isFloating;

        /// <summary>Notifies the view model that the error list has expanded or collapsed.</summary>
        /// <param name="collapsed">A flag indicating whether the error list is collapsed.</param>
        internal void NotifyCollapsedChanged(bool collapsed)
        {
            if (collapsed == isCollapsed)
            {
                return;
            }

            isCollapsed = collapsed;
            // The first expand triggers the deferred full load; BeginInvoke lets the expand finish
            // laying out first.
            if (!collapsed && !initialLoadComplete)
            {
                dispatcher.BeginInvoke(LoadIssues);
            }
        }

        /// <summary>Notifies the view model that the error list has changed between docked and floating.</summary>
        /// <param name="floating">The new floating state of the error list.</param>
        internal void NotifyFloatingChanged(bool floating)
        {
            if (floating == isFloating)
            {
                return;
            }
            
            isFloating = floating;
            // Floating the list shows it even while collapsed, so it also triggers the deferred
            // full load.
            if (floating && !initialLoadComplete)
            {
                dispatcher.BeginInvoke(LoadIssues);
            }
        }

        /// <summary>Notifies the view model that the number of suppressed issues has changed.</summary>
        internal void NotifySuppressedCountChanged()
        {
            NotifyPropertyChanged(nameof(SuppressedCount));
            foreach (var issue in issues)
            {
                issue.GroupKey.NotifySuppressedCountChanged();
            }
            // When hidden issues are not shown, a suppression change alters what is visible, so
            // the view is refiltered.
            if (!ShowHidden)
            {
                RefreshIssues();
            }
            // The count excludes issues that IncludeInCount rejects, so suppressing an issue
            // changes it.
            UpdateCommandCount(true);
            NotifyPropertyChanged(nameof(NoSelectionLabelText));
        }

        /// <summary>
        /// Requests focus be moved to the header of the specified group.
        /// </summary>
        /// <param name="groupKey">The key of the issue group.</param>
        /// <param name="focusHideButton">
        /// A flag indicating whether focus should be moved to the group's hide button instead of its header.
        /// </param>
        internal void RequestFocus(AccessibilityIssueGroupKey groupKey, bool focusHideButton = false)
        {
            // Invoke at ApplicationIdle runs focus after pending layout, so the group header
            // exists when focus moves; this call blocks until that point.
            dispatcher.Invoke(() => FocusRequested?.Invoke(this, (groupKey, focusHideButton)),
                DispatcherPriority.ApplicationIdle);
        }

        /// <summary>Loads the state from a previous session.</summary>
        /// <param name="state">The state of the view mode to restore.</param>
        internal void LoadState(AccessibilityIssueListViewModelState state)
        {
            ShowPassedChecks = state.ShowPassed;
            ShowWarningChecks = state.ShowWarning;
            ShowFailedChecks = state.ShowFailed;
            ShowLevelA = state.ShowLevelA;
            ShowLevelAA = state.ShowLevelAA;
            ShowLevelAAA = state.ShowLevelAAA;
            ShowLevelNone = state.ShowLevelNone;
            Scope = state.Scope;
            ShowHidden = state.ShowHidden;
            // Category filters are restored only while layout issues are available, so the stored
            // values stay unchanged otherwise.
            if (Features.AccessibilityCheckerLayoutIssues.IsAvailable())
            {
                ShowAccessibilityCategory = state.ShowAccessibilityCategory;
                ShowLayoutCategory = state.ShowLayoutCategory;
            }

            // The collection is replaced rather than refilled, so bindings to the old
            // SearchStrings instance are not updated.
            SearchStrings = new ObservableCollection<string>(state.SearchStrings);
        }

        /// <summary>Saves the current state to persist to the <see cref="UserProfile"/>.</summary>
        internal AccessibilityIssueListViewModelState SaveState()
        {
            var state = new AccessibilityIssueListViewModelState
            {
                ShowPassed = ShowPassedChecks,
                ShowWarning = ShowWarningChecks,
                ShowFailed = ShowFailedChecks,
                ShowLevelA = ShowLevelA,
                ShowLevelAA = ShowLevelAA,
                ShowLevelAAA = ShowLevelAAA,
                ShowLevelNone = ShowLevelNone,
                Scope = Scope,
                ShowHidden = ShowHidden,
                SearchStrings = SearchStrings.ToList()
            };
            if (Features.AccessibilityCheckerLayoutIssues.IsAvailable())
            {
                state.ShowAccessibilityCategory = ShowAccessibilityCategory;
                state.ShowLayoutCategory = ShowLayoutCategory;
            }

            return state;
        }

        /// <summary>
        /// Gets the <see cref="AccessibilityIssueGroupKey"/> matching the specified <see cref="IPotentialIssue"/>.
        /// </summary>
        /// <param name="issue">The issue for which to retrieve the group key.</param>
        /// <returns>The group key matching the issue.</returns>
        internal AccessibilityIssueGroupKey GetGroupKey(IPotentialIssue issue) =>
            issue.Passed ? passedGroupKeys[issue.Code] : failedGroupKeys[issue.Code];

        /// <summary>Sets the desired column widths.</summary>
        /// <param name="instanceCountWidth">The desired width of the instance count column.</param>
        /// <param name="hideAllWidth">The desired width of the hide all button column.</param>
        /// <param name="statusTextWidth">The desired width of the status text column.</param>
        internal void SetDesiredWidths(double instanceCountWidth, double hideAllWidth, double statusTextWidth)
        {
            instanceCountDesiredWidth = instanceCountWidth;
            hideAllDesiredWidth = hideAllWidth;
            statusTextDesiredWidth = statusTextWidth;
        }

        /// <summary>Initializes the group keys for every issue code.</summary>
        private void InitializeGroupKeys()
        {
            // Group keys are created once per code and per passed state and reused across reloads,
            // so group identity and group state survive refreshes.
            foreach (var issueCode in Enum.GetValues(typeof(IssueCode)).Cast<IssueCode>())
            {
                passedGroupKeys[issueCode] = new AccessibilityIssueGroupKey(issueCode, true, this);
                failedGroupKeys[issueCode] = new AccessibilityIssueGroupKey(issueCode, false, this);
            }
        }
        
        /// <summary>Invalidates the issues, requiring them to be recalculated.</summary>
        private void InvalidateIssues()
        {
            // Nothing is scheduled while a full load is running or with no project open; the full
            // load already picks up the current state.
            if (IsLoading || ProjectProvider.Current == null)
            {
                return;
            }
            // Every change notification restarts the timer, so a burst of edits collapses into one
            // report run ReportIssuesDelay (500 ms) after the last one.
            reportIssuesTimer.Change(ReportIssuesDelay, Timeout.Infinite);
        }

        /// <summary>
        /// Checks whether an accessibility report should be performed and performs it if required.
        /// </summary>
        private void ReportIssues()
        {
            // This runs on a timer thread, so it re-checks state: a report already in flight, a
            // load in progress or a closed project all skip this tick.
            if (reportingIssues || IsLoading || ProjectProvider.Current == null)
            {
                return;
            }
            // Before the first full load the list holds no cached issues to diff against, so only
            // the command bar count is recalculated from the project.
            if (!initialLoadComplete)
            {
                UpdateCommandCount(false);
                return;
            }

            reportingIssues = true;
            // A new token source replaces the one a running load may still hold, so ClearIssues
            // afterwards cancels only the newest one.
            var joinableTaskFactory = ContainerFactoryBase.Container.Resolve<JoinableTaskFactory>();
            cancellationTokenSource = new CancellationTokenSource();
            joinableTaskFactory.RunAsync(async () =>
            {
                // Incremental reports pass the token of cancellationTokenSource, so ClearIssues
                // can cancel them.
                try
                {
                    await ReportIssuesAsync(cancellationTokenSource.Token).ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                    reportingIssues = false;
                    return;
                }
                // reportingIssues is cleared only after the diff has been applied, so overlapping
                // timer ticks cannot start a second report.
                reportingIssues = false;
                cancellationTokenSource?.Dispose();
                cancellationTokenSource = null;
                UpdateCommandCount();
            });
        }

        /// <summary>
        /// Updates the project's accessibility issue count in the backstage and/or command bar.
        /// </summary>
        /// <param name="issuesLoaded">
        /// A flag indicating whether the issue list has been cached and the count can be calculated immediately.
        /// </param>
        private void UpdateCommandCount(bool issuesLoaded = true)
        {
            // When the command is not registered or does not support counting, there is nothing to
            // update.
            if (Design.Commands.Command.GetCommand("AccessibilityChecker") is not IAccessibilityCheckerCountCommand command)
            {
                return;
            }
            if (issuesLoaded)
            {
                // The count comes from cached rows, so it is correct only after a load or report
                // has filled the list.
                command.UpdateAccessibilityIssuesCount(issues.Count(issue => issue.IncludeInCount()));
            }
            else
            {
                command.CalculateAndUpdateAccessibilityIssueCount();
            }
        }

        /// <summary>Checks for issues and updates the UI asynchronously.</summary>
        /// <param name="cancellationToken">
        /// A <see cref="CancellationToken"/> indicating whether the operation has been cancelled.
        /// </param>
        private Task ReportIssuesAsync(CancellationToken cancellationToken)
        {
            return Task.Run(() =>
            {
                // Get the potential issues
                List<IPotentialIssue>? potentialIssues = null;
                try
                {
                    potentialIssues = ProjectProvider.Current?
                        .GetAccessibilityIssueProviders()?
                        .SelectMany(provider => provider.ToIssueProvider().GetIssues())
                        .ToList();
                }
                catch (Exception exception)
                {
                    Zaldaren.Instances.ErrorReporter.SendSilentlyAsync(exception).Forget();
                }
                if (potentialIssues == null)
                {
                    return;
                }
                var matchingIssues = new Dictionary<IPotentialIssue, AccessibilityIssueViewModel>();
                var removedIssues = new HashSet<AccessibilityIssueViewModel>();
                // Intentionally copy the issues using ToArray so that exclusive access isn't needed
                foreach (var existingIssue in issues.ToArray())
                {
                    var matched = false;
                    // The potential issues are walked backwards so that RemoveAt on a match does
                    // not shift the indices still to be visited.
                    for (var potentialIssueIndex = potentialIssues.Count - 1; potentialIssueIndex >= 0; potentialIssueIndex--)
                    {
                        var potentialIssue = potentialIssues[potentialIssueIndex];
                        if (existingIssue.MatchesPotentialIssue(potentialIssue, out bool updatedPassedState))
                        {
                            // A match whose passed state is unchanged keeps the existing view
                            // model and consumes the potential issue; a match whose passed state
                            // flipped drops the old row, and the potential issue stays in the list
                            // so it is re-added with its new state.
                            if (updatedPassedState)
                            {
                                matched = true;
                                matchingIssues.Add(potentialIssue, existingIssue);
                                potentialIssues.RemoveAt(potentialIssueIndex);
                            }
                            else
                            {
                                removedIssues.Add(existingIssue);
                            }
                        }
                    }
                    // An existing issue that matched nothing in the fresh results no longer
                    // applies and is removed.
                    if (!matched)
                    {
                        removedIssues.Add(existingIssue);
                    }
                }
                // The diff is computed on a worker thread against a snapshot, and only the
                // resulting updates, removals and additions touch the observable collection, on
                // the dispatcher thread, because WPF collection views require changes on their
                // owning thread.
                dispatcher.Invoke(() =>
                {
                    // Get the issue that's currently selected, so that it can be preserved when the issues are reloaded
                    var previouslySelectedIssue = SelectedAccessibilityIssue;

                    // Update existing issues
                    foreach (var matchingIssue in matchingIssues)
                    {
                        UpdateIssue(matchingIssue.Value, matchingIssue.Key);
                    }
                    foreach (var removedIssue in removedIssues)
                    {
                        RemoveIssue(removedIssue);
                    }
                    
                    // Add new issues
                    foreach (var issue in potentialIssues)
                    {
                        AddIssue(issue);
                    }

                    if (previouslySelectedIssue != null)
                    {
                        // Restore previously selected issue, or if null then select the first passing instance of the
                        // same issue
                        var selectedIssue = issues.FirstOrDefault(issue => issue.Matches(previouslySelectedIssue)) ??
                                            issues.FirstOrDefault(issue => issue.Matches(previouslySelectedIssue, true));
                        // A passed issue is not kept selected while passed checks are filtered
                        // out, since it would be selected but invisible.
                        if (selectedIssue?.Passed == true && !ShowPassedChecks)
                        {
                            selectedIssue = null;
                        }
                        SelectedIssue = selectedIssue;
                    }
                    ShowStatus = !issues.Any();
                    // Only failed group keys are told the issues were updated.
                    foreach (var groupKey in failedGroupKeys.Values)
                    {
                        groupKey.NotifyIssuesUpdated();
                    }
                }, DispatcherPriority.Normal, cancellationToken);
            }, cancellationToken);
        }
        
        /// <summary>The issues checked for a bulk action.</summary>
        public BulkSelectionModel BulkSelection { get; } = new();

        /// <summary>The accessibility list holds no chosen-but-unapplied fixes, so it can always close.</summary>
        public bool CanClose() => true;

        /// <summary>Feedback is collected on the layout issues' list, not on this one.</summary>
        public bool CanCollectFeedback() => false;

        public void Refresh() => RefreshIssues();

        public void ToggleAllVisibleBulkSelection() =>
            BulkSelection.ToggleAllVisible(IssuesCollectionView?.OfType<IIssueViewModel>().ToList() ?? new List<IIssueViewModel>());

        /// <summary>A fixed (or un-fixed) issue changes which rows pass the filters.</summary>
        public void ResolvedIssue(IIssueViewModel issue) => RefreshIssues();

        public void UnresolveIssue(IIssueViewModel issue) => RefreshIssues();

        /// <summary>Refreshes the issues unless the filter is being cleared.</summary>
        private void RefreshIssues()
        {
            if (clearingFilter)
            {
                return;
            }
            IssuesCollectionView?.Refresh();
        }

        /// <summary>Loads the current set of issues, if required.</summary>
        private void LoadIssues()
        {
            // A docked, collapsed list does no full load; the request is turned into an
            // invalidation, and the load happens on expand or float through NotifyCollapsedChanged
            // or NotifyFloatingChanged.
            if ((isCollapsed && !isFloating) || IsLoading || ProjectProvider.Current == null)
            {
                InvalidateIssues();
                return;
            }

            // Clearing first cancels any earlier load and empties the list, so rows from a
            // previous project or language never mix with the new results.
            ClearIssues();
            IsLoading = true;
            ShowStatus = true;
            InitializeCollectionView();
            var joinableTaskFactory = ContainerFactoryBase.Container.Resolve<JoinableTaskFactory>();
            var tokenSource = new CancellationTokenSource();
            cancellationTokenSource = tokenSource;
            joinableTaskFactory.RunAsync(async () =>
            {
                try
                {
                    await LoadIssuesAsync(cancellationTokenSource.Token).ConfigureAwait(false);
                }
                catch (AggregateException exception)
                {
                    Zaldaren.Instances.ErrorReporter.SendSilentlyAsync(exception).Forget();
                }
                // Completion state is set on the dispatcher thread after every provider's batch,
                // queued at ApplicationIdle, has been added, because this continuation runs off
                // the UI thread after ConfigureAwait(false).
                await dispatcher.BeginInvoke(() =>
                {
                    IsLoading = false;
                    ShowStatus = !issues.Any();
                    // From here on, invalidations run incremental reports instead of waiting for a
                    // full load.
                    initialLoadComplete = true;
                    RefreshIssues();
                    // A newer load's token source is left in place.
                    if (cancellationTokenSource == tokenSource)
                    {
                        cancellationTokenSource = null;
                    }
                    tokenSource.Dispose();
                });
                UpdateCommandCount();
            });
        }

        /// <summary>Asynchronously loads the issues.</summary>
        /// <param name="cancellationToken">
        /// A <see cref="CancellationToken"/> indicating whether the operation should be cancelled.
        /// </param>
        private Task LoadIssuesAsync(CancellationToken cancellationToken)
        {
            return Task.Run(() =>
            {
                var issueProviders = GetIssueProviders().ToList();
                var parallelOptions = new ParallelOptions
                {
                    CancellationToken = cancellationToken,
                    MaxDegreeOfParallelism = Environment.ProcessorCount
                };
                var exceptions = new ConcurrentQueue<Exception>();
                // Providers run in parallel, up to one per processor, and each one's results are
                // marshalled to the dispatcher as one batch; a failing provider is recorded and
                // the others still finish.
                Parallel.ForEach(issueProviders, parallelOptions, provider =>
                {
                    try
                    {
                        var issueList = provider.GetIssues(cancellationToken).ToList();
                        // ApplicationIdle keeps batches from starving input and rendering while a
                        // large project loads.
                        dispatcher.Invoke((IList<IPotentialIssue> loadedIssues) =>
                        {
                            // A batch queued before ClearIssues cancelled this load is dropped.
                            if (cancellationToken.IsCancellationRequested)
                            {
                                return;
                            }
                            if (loadedIssues == null || loadedIssues.Count() <= 0)
                            {
                                return;
                            }
                            foreach (var issue in loadedIssues)
                            {
                                AddIssue(issue);
                            }
                        }, DispatcherPriority.ApplicationIdle, issueList);
                    }
                    catch (Exception e)
                    {
                        exceptions.Enqueue(e);
                    }
                });
                // Provider failures are rethrown together after all providers have run, so one bad
                // provider does not stop the others' issues from loading.
                if (!exceptions.IsEmpty)
                {
                    throw new AggregateException(exceptions);
                }
            }, cancellationToken);
        }

        /// <summary>Adds an issue to the view model.</summary>
        /// <param name="issue">The issue to add.</param>
        private void AddIssue(IPotentialIssue issue)
        {
            // A new result that an existing passed row absorbs through UpdatePassedIssue is not
            // added as a separate row, so each passed check appears as a single row.
            if (issues.Where(existingIssue => existingIssue.Passed)
                .Any(existingPassedIssue => existingPassedIssue.UpdatePassedIssue(issue)))
            {
                return;
            }
            issues.Add(new AccessibilityIssueViewModel(issue, this));
        }

        /// <summary>Removes an issue from the view model.</summary>
        /// <param name="issueViewModel">The issue to remove.</param>
        private void RemoveIssue(AccessibilityIssueViewModel issueViewModel)
        {
            // When a passed row can take the removal through UpdatePassedIssue, the removed issue
            // is not deleted from the collection.
            foreach (var existingIssue in issues.Where(existingIssue => existingIssue.Passed))
            {
                if (existingIssue.UpdatePassedIssue(issueViewModel, true))
                {
                    return;
                }
            }
            issues.Remove(issueViewModel);
        }

        /// <summary>
        /// Updates the properties of an issue in the issue list based on the result of a new check.
        /// </summary>
        /// <param name="issueViewModel">The issue to update.</param>
        /// <param name="potentialIssue">The potential issue containing the updated information.</param>
        private void UpdateIssue(AccessibilityIssueViewModel issueViewModel, IPotentialIssue potentialIssue)
        {
            issueViewModel.UpdateIssue(potentialIssue);
        }

        /// <summary>Gets all of the relevant issue providers for the active project.</summary>
        /// <returns>The issue providers relevant for the active project.</returns>
        private IEnumerable<IIssueProvider> GetIssueProviders()
        {
            return ProjectProvider.Current is { } project ? GetAccessibilityIssueProviders(project) : Array.Empty<IIssueProvider>();
        }

        /// <summary>Gets the accessibility issue providers for the specified project.</summary>
        /// <param name="project">The project for which to get the accessibility issue providers.</param>
        /// <returns>The accessibility issue providers for the specified <paramref name="project"/>.</returns>
        private IEnumerable<IIssueProvider> GetAccessibilityIssueProviders(IProject project)
        {
            try
            {
                var providers = project.GetAccessibilityIssueProviders().Select(aip => aip.ToIssueProvider());
                if (ShowLayoutIssues)
                {
                    providers = providers.Concat(((IProjectBase)project).GetIssueProviders());
                }
                return providers;
            }
            catch (Exception exception)
            {
                Zaldaren.Instances.ErrorReporter.SendSilentlyAsync(exception).Forget();
            }
            return Array.Empty<IIssueProvider>();
        }

        /// <summary>Clears the current set of issues.</summary>
        private void ClearIssues()
        {
            initialLoadComplete = false;
            cancellationTokenSource?.Cancel(false);
            IsLoading = false;
            issues.Clear();
        }

        /// <summary>Applies the grouping to the collection view.</summary>
        private void ApplyGrouping()
        {
            IssuesCollectionView.GroupDescriptions.Clear();
            IssuesCollectionView.GroupDescriptions.Add(new PropertyGroupDescription
            {
                PropertyName = nameof(AccessibilityIssueViewModel.GroupKey)
            });
        }

        /// <summary>Initializes the collection view.</summary>
        private void InitializeCollectionView()
        {
            if (issuesCollectionView != null)
            {
                return;
            }
            issuesCollectionView = CollectionViewSource.GetDefaultView(issues);
            // Filter, sort and grouping are set inside one deferral so the view is built once
            // rather than after each step.
            using (DeferRefresh())
            {
                issuesCollectionView.Filter += FilterItem;
                ApplySort();
                ApplyGrouping();
            }
        }

        /// <summary>Applies the current sort to the collection view.</summary>
        private void ApplySort()
        {
            using (DeferRefresh())
            {
                // Each sort ends with fixed ascending tie-breakers, ShortName (or StatusSort when
                // sorting by issue) then SortDescription, so equal rows keep a stable order.
                issuesCollectionView.SortDescriptions.Clear();
                switch (Sort)
                {
                    case AccessibilityIssueListSort.Status:
                        issuesCollectionView.SortDescriptions.Add(new SortDescription
                        {
                            Direction = SortStatusAscending ? ListSortDirection.Ascending : ListSortDirection.Descending,
                            PropertyName = nameof(AccessibilityIssueViewModel.StatusSort)
                        });
                        break;
                    case AccessibilityIssueListSort.Level:
                        issuesCollectionView.SortDescriptions.Add(new SortDescription
                        {
                            Direction = SortLevelAscending ? ListSortDirection.Ascending : ListSortDirection.Descending,
                            PropertyName = nameof(AccessibilityIssueViewModel.ConformanceLevelName)
                        });
                        break;
                    case AccessibilityIssueListSort.Issues:
                        issuesCollectionView.SortDescriptions.Add(new SortDescription
                        {
                            Direction = SortIssuesAscending ? ListSortDirection.Ascending : ListSortDirection.Descending,
                            PropertyName = nameof(AccessibilityIssueViewModel.ShortName)
                        });
                        break;
                    case AccessibilityIssueListSort.Instances:
                        issuesCollectionView.SortDescriptions.Add(new SortDescription
                        {
                            Direction = SortInstancesAscending ? ListSortDirection.Ascending : ListSortDirection.Descending,
                            PropertyName = nameof(AccessibilityIssueViewModel.Count)
                        });
                        break;
                    // Every AccessibilityIssueListSort value needs a case here; an unhandled value
                    // throws.
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                // Secondary sorts
                if (Sort == AccessibilityIssueListSort.Issues)
                {
                    issuesCollectionView.SortDescriptions.Add(new SortDescription
                    {
                        Direction = ListSortDirection.Ascending,
                        PropertyName = nameof(AccessibilityIssueViewModel.StatusSort)
                    });
                }
                else
                {
                    issuesCollectionView.SortDescriptions.Add(new SortDescription
                    {
                        Direction = ListSortDirection.Ascending,
                        PropertyName = nameof(AccessibilityIssueViewModel.ShortName)
                    });
                }
                issuesCollectionView.SortDescriptions.Add(new SortDescription
                {
                    Direction = ListSortDirection.Ascending,
                    PropertyName = nameof(AccessibilityIssueViewModel.SortDescription)
                });
                
                // Grouping is reapplied after the sort descriptions change so groups follow the
                // new order.
                ApplyGrouping();
            }
        }

        /// <summary>
        /// Prevents changes to the collection view from taking immediate effect. Changes will be completed when the
        /// returned object is disposed.
        /// </summary>
        /// <returns>An object to dispose in order for changes to take effect.</returns>
        private IDisposable DeferRefresh()
        {
            // This returns null before the collection view exists; a using block accepts null, so
            // callers need no check.
            return IssuesCollectionView?.DeferRefresh();
        }
        
        public void ClearSearch()
        {
            SearchString = string.Empty;
        }

        /// <summary>Clears the filter.</summary>
        public void ClearFilter()
        {
            // clearingFilter suppresses each setter's refresh and blocks the Scope setter, so the
            // reset causes one refresh at the end instead of one per flag.
            clearingFilter = true;
            try
            {
                using (DeferRefresh())
                {
                    ShowPassedChecks = true;
                    ShowWarningChecks = true;
                    ShowFailedChecks = true;
                    ShowLevelA = true;
                    ShowLevelAA = true;
                    ShowLevelAAA = true;
                    ShowLevelNone = true;
                    if (Features.AccessibilityCheckerLayoutIssues.IsAvailable())
                    {
                        ShowAccessibilityCategory = true;
                        ShowLayoutCategory = true;
                    }
                    // Scope is reset through its field because the Scope setter ignores
                    // assignments while clearingFilter is set.
                    scope = ErrorListScope.Project;
                    NotifyPropertyChanged(nameof(Scope));
                }
            }
            finally
            {
                clearingFilter = false;
            }

            // The single refresh and the filter count update happen after the flag is cleared,
            // because RefreshIssues does nothing while clearingFilter is set.
            NotifyFilterChanged();
        }

        /// <summary>Gets a list of every group issue for the specified issue code.</summary>
        /// <param name="code">The issue code to query.</param>
        /// <returns>The list of issues.</returns>
        internal IList<AccessibilityIssueViewModel> GetIssuesForCode(IssueCode code) =>
            issues.Where(issue => issue.Code == code && FilterAccessibilityIssue(issue)).ToList();

        /// <summary>
        /// The expanded state is kept per issue code, so it survives reloads, but is reported only
        /// while the group can expand.
        /// </summary>
        internal bool IsExpanded(IssueCode code)
        {
            if (!CanExpand(code))
            {
                return false;
            }
            return expandedIssueCodes.Contains(code);
        }

        /// <summary>
        /// A group in which every issue is suppressed cannot expand unless hidden issues are shown.
        /// </summary>
        internal bool CanExpand(IssueCode code) => ShowHidden || !AllIssuesSuppressed(code);

        internal bool AllIssuesSuppressed(IssueCode code) => GetIssuesForCode(code).All(issue => issue.Suppress);

        internal void SetExpanded(IssueCode code, bool expanded)
        {
            if (expanded)
            {
                expandedIssueCodes.Add(code);
            }
            else
            {
                expandedIssueCodes.Remove(code);
            }
        }

        /// <summary>Gets whether an issue matches the current filter.</summary>
        /// <param name="issue">A <see cref="AccessibilityIssueViewModel"/> containing issue information.</param>
        /// <returns>True if the issue is to be visible; otherwise, false.</returns>
        private bool FilterAccessibilityIssue(AccessibilityIssueViewModel issue)
        {
            // Whitespace is removed from both the searched value and SearchString, so spacing
            // differences do not affect a match.
            bool ContainsSearchString(string value) =>
                StringExtensions.Contains(StringDisplayHelper.RemoveWhitespace(value), StringDisplayHelper.RemoveWhitespace(SearchString), StringComparison.CurrentCultureIgnoreCase);
            switch (Scope)
            {
                case ErrorListScope.Scene:
                    if (ProjectProvider.CurrentScene == null || issue.Scene != ProjectProvider.CurrentScene)
                    {
                        return false;
                    }
                    break;
                case ErrorListScope.Slide:
                    // Slides are compared by root slide, so issues on a slide's layers count as
                    // part of the current slide.
                    if (ProjectProvider.CurrentSlide == null || issue.Slide?.RootSlide != ((ISlideBase)ProjectProvider.CurrentSlide)?.RootSlide)
                    {
                        return false;
                    }
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
                // Scope.Project is listed after the default throw on purpose to make clear it
                // needs no check; any new ErrorListScope value must get its own case here or
                // filtering will throw.
                case ErrorListScope.Project:
                    break;
            }

            // Warnings are excluded from the failed-check filter and have their own flag, so
            // hiding failed checks leaves warnings visible.
            if (!ShowFailedChecks && !issue.Passed && issue.Severity is not IssueSeverity.Warning)
            {
                return false;
            }
            if (!showWarningChecks && issue.Severity is IssueSeverity.Warning)
            {
                return false;
            }

            if (!ShowPassedChecks && issue.Passed)
            {
                return false;
            }

            if (!ShowLevelA && issue.Code.ConformanceLevel() == IssueConformanceLevel.A)
            {
                return false;
            }

            if (!ShowLevelAA && issue.Code.ConformanceLevel() == IssueConformanceLevel.AA)
            {
                return false;
            }

            if (!ShowLevelAAA && issue.Code.ConformanceLevel() == IssueConformanceLevel.AAA)
            {
                return false;
            }

            if (!ShowLevelNone && issue.Code.ConformanceLevel() == IssueConformanceLevel.None)
            {
                return false;
            }

            if (!ShowAccessibilityCategory && issue.Category == Issues.AccessibilityIssueCategory.Accessibility)
            {
                return false;
            }
            
            if (!ShowLayoutCategory && issue.Category == Issues.AccessibilityIssueCategory.Layout)
            {
                return false;
            }

            if (!string.IsNullOrWhiteSpace(SearchString) &&
                !ContainsSearchString(issue.Description) &&
                !ContainsSearchString(issue.SceneName) &&
                !ContainsSearchString(issue.SlideName) &&
                !ContainsSearchString(issue.ShapeName) &&
                !ContainsSearchString(issue.Details) &&
                !ContainsSearchString(issue.ShortName))
            {
                return false;
            }

            return true;
        }
        
        /// <summary>
        /// Gets whether an issue matches the current filter.
        /// </summary>
        /// <param name="obj">An <see cref="AccessibilityIssueViewModel"/> containing issue information.</param>
        /// <returns>True if the issue is to be visible; otherwise, false.</returns>
        private bool FilterItem(object obj)
        {
            // While loading, every item is shown unfiltered; the view is refreshed once loading
            // ends so the filter then applies.
            if (IsLoading || obj is not AccessibilityIssueViewModel issue)
            {
                return true;
            }
            if (!FilterAccessibilityIssue(issue))
            {
                return false;
            }
            // Suppressed issues stay visible when every issue of their code is suppressed, so the
            // group does not disappear entirely and can still be shown or unhidden.
            return ShowHidden || !issue.Suppress || AllIssuesSuppressed(issue.Code);
        }

        /// <summary>Notifies the user that the filter has changed.</summary>
        /// <param name="propertyName">The name of the changed property.</param>
        private void NotifyFilterChanged([CallerMemberName] string propertyName = "")
        {
            NotifyPropertyChanged(propertyName);
            NotifyPropertyChanged(nameof(IsFilterButtonEnabled));
            NotifyPropertyChanged(nameof(FilterCount));
            RefreshIssues();
        }

        /// <summary>Tracks a property in the filter having changed.</summary>
        /// <param name="filterName">The name of the filter property that has changed.</param>
        /// <param name="filterValue">The new value of the filter.</param>
        private void TrackFilterChanged(string filterName, string filterValue)
        {
            TrackAnalytics("acc-checker-filter-changed", ("acc-checker-filter-name", filterName),
                ("acc-checker-filter-value", filterValue));
        }

        /// <summary>Tracks a custom analytics event with the project ID attached.</summary>
        /// <param name="analyticsEvent">The event to track.</param>
        /// <param name="additionalProperties">Additional properties to attach to the event.</param>
        private void TrackAnalytics(string analyticsEvent, params (string PropertyName, object? PropertyValue)[] additionalProperties)
        {
            if (ProjectFile.Current is not {} projectFile)
            {
                return;
            }
            var properties = new Dictionary<string, object?>
            {
                { "project-id", projectFile.Guid.ToString() }
            };
            foreach (var (propertyName, propertyValue) in additionalProperties)
            {
                properties[propertyName] = propertyValue;
            }
            Zaldaren.Instances.Analytics.Track(analyticsEvent, properties);
        }

        public static class Messages
        {
            /// <summary>A message that is raised when issues have finished loading.</summary>
            public sealed class IssuesLoaded;
        }

        /// <inheritdoc />
        public void Dispose()
        {
            projectFileLoadedSubscription?.Dispose();
            displayLanguageUpdatedSubscription?.Dispose();
            projectFileClosedSubscription?.Dispose();
            sceneOwnerChangedSubscription?.Dispose();
            sceneNameChangedSubscription?.Dispose();
            slideOwnerChangedSubscription?.Dispose();
            slideNameChangedSubscription?.Dispose();
            shapeOwnerChangedSubscription?.Dispose();
            shapeNameChangedSubscription?.Dispose();
            shapeAltTextChangedSubscription?.Dispose();
            shapeChangedSubscription?.Dispose();
            reportIssuesShapeSubscription?.Dispose();
            reportIssuesProjectSubscription?.Dispose();
            triggerChangedSubscription?.Dispose();
            // The token source belongs to whichever load or report last created it; disposing it
            // here does not cancel a run already in progress.
            cancellationTokenSource?.Dispose();
            playerPropertiesChangedSubscription?.Dispose();
            backgroundPlaylistAddedSubscription?.Dispose();
            backgroundPlaylistRemovedSubscription?.Dispose();
            projectFileCurrentSceneChangedSubscription?.Dispose();
            projectFileCurrentSlideChangedSubscription?.Dispose();
            reportIssuesTimer?.Dispose();
        }
    }
}
