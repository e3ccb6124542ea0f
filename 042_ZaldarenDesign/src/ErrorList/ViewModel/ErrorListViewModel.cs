/*
 * Keeps a bindable list of layout issues for the open project and keeps it current as the project
 * changes. Application messages drive it: a project load starts a parallel, cancellable fetch from
 * every issue provider, a close clears the list, and owner, name and report messages re-query or
 * renotify single scenes, slides and shapes, all handled on the dispatcher. One collection view
 * over Issues applies the search, scope, language, resolved and severity filters, sorts by slide
 * then shape name and applies the chosen grouping, and the severity button labels are built from
 * its counts. A bulk selection model is pruned and renotified whenever rows change. Dispose
 * releases the message subscriptions.
 */
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Analytics;
using Zaldaren.ApplicationDispatcher;
using Zaldaren.Configuration;
using Zaldaren.Design.ErrorList.Analytics;
using Zaldaren.Design.ErrorList.Actions;
using Zaldaren.Design.ErrorList.Commands;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.ErrorList.View;
using Zaldaren.Design.Properties;
using Zaldaren.Model;
using Zaldaren.Translation;
using Zaldaren.Utility;
using Zaldaren.Windows.Forms.Forms;
using Autofac;
using Microsoft.VisualStudio.Threading;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using System.Collections.ObjectModel;
using DialogResult = System.Windows.Forms.DialogResult;
using ICollectionView = System.ComponentModel.ICollectionView;

namespace Zaldaren.Design.ErrorList.ViewModel;

using Resources = Zaldaren.Design.Properties.Resources;
/// <summary>
/// Must be created on the UI thread: every ObserveOn below reads DispatcherScheduler.Current while
/// the constructor runs, so handlers run on that thread's dispatcher.
/// </summary>
public sealed class ErrorListViewModel : global::NotifyPropertyChangedSource, IErrorListViewModel, IDisposable
{
    /// <summary>
    /// Each subscription is created in the constructor and released in Dispose, which stops its
    /// message handler.
    /// </summary>
    private readonly IDisposable projectFileLoadedSubscription;
    private readonly IDisposable projectFileClosedSubscription;
    private readonly IDisposable projectFileCurrentSceneChangedSubscription;
    private readonly IDisposable projectFileCurrentSlideChangedSubscription;
    private readonly IDisposable sceneOwnerChangedSubscription;
    private readonly IDisposable sceneNameChangedSubscription;
    private readonly IDisposable slideOwnerChangedSubscription;
    private readonly IDisposable slideNameChangedSubscription;
    private readonly IDisposable shapeOwnerChangedSubscription;
    private readonly IDisposable shapeNameChangedSubscription;
    private readonly IDisposable reportIssuesSubscription;
    /// <summary>
    /// UI dispatcher the background load posts through, so provider results, progress and
    /// completion reach Issues and the bound properties on its thread rather than on pool threads.
    /// </summary>
    private readonly System.Windows.Threading.Dispatcher dispatcher;
    /// <summary>
    /// Index into ScopeList: 0 shows the whole project, 1 the current scene and 2 the current
    /// slide; FilterIssues and the scene and slide change handlers test these values.
    /// </summary>
    private int scopeIndex;
    /// <summary>
    /// Index into GroupByList: 0 none, 1 slide, 2 slide then language, 3 language, 4 language then
    /// slide; ApplyGrouping and the IsGroupedBy properties use the same numbering.
    /// </summary>
    private int groupByIndex;
    /// <summary>
    /// Built on first read of GroupByList and then kept, so a later change of IsLanguageSupported
    /// does not change the offered choices.
    /// </summary>
    private List<string> groupByList;
    /// <summary>
    /// Number of providers whose results have reached the dispatcher during a load, out of
    /// loadProgressCount.
    /// </summary>
    private double loadProgressValue;
    private double loadProgressCount;
    /// <summary>
    /// While true, RefreshIssues returns at once, so ClearFilter can flip three severity toggles
    /// and refresh the view a single time.
    /// </summary>
    private bool clearingFilter;
    private bool showStatus;
    private bool isLoading;
    /// <summary>
    /// All three severities start visible; LoadState may overwrite them.
    /// </summary>
    private bool isErrorButtonChecked = true;
    private bool isWarningButtonChecked = true;
    private bool isMessageButtonChecked = true;
    private bool isSearching;
    private ICollectionView collectionView;
    /// <summary>
    /// Source of the running load, or null when none is running; GetIssues also passes its token to
    /// providers, so cancelling a load stops those calls too.
    /// </summary>
    private CancellationTokenSource cancellationTokenSource;
    private string searchString = string.Empty;
    private string selectedSearchItem = string.Empty;
    /// <summary>
    /// AddSearchString trims the history to this many entries by dropping the oldest ones at the
    /// end.
    /// </summary>
    private const int MaxSearchStringCount = 20;
    /// <summary>
    /// Issues the user resolved this session; CanClose reads its count for analytics, and
    /// UnresolveIssue takes entries back out.
    /// </summary>
    private readonly List<IIssueViewModel> resolvedIssues = new();

    /// <summary>
    /// Unresolved resolvable issues counted when the last load finished; CanCollectFeedback
    /// compares the current count against it.
    /// </summary>
    private int numberOfResolvableIssues;
    /// <summary>
    /// Set once any resolvable issue is reported and never set back to false in this class.
    /// </summary>
    private bool resolvableIssuesFound;

    /// <summary>
    /// Cache for StandardAnalytics, filled from the container on first use.
    /// </summary>
    private Zaldaren.Model.IStandardAnalytics dst;
    public BulkSelectionModel BulkSelection { get; } = new();

    /// <summary>
    /// Commands that act on the list get this instance; Undo, Redo and SelectAll are built without
    /// it.
    /// </summary>
    public ErrorListViewModel(System.Windows.Threading.Dispatcher dispatcher)
    {
        this.dispatcher = dispatcher;
        ShowIssueCommand = new ShowIssueCommand(this);
        ClearFilterCommand = new ClearFilterCommand(this);
        AddSearchStringCommand = new AddSearchStringCommand(this);
        SearchKeyPressCommand = new SearchKeyPressCommand(this);
        SelectAllCommand = new SelectAllCommand();
        ClearSearchCommand = new ClearSearchCommand(this);
        UndoCommand = new UndoCommand();
        RedoCommand = new RedoCommand();
        ToggleAllVisibleBulkSelectionCommand = new ToggleAllVisibleBulkSelectionCommand(this);
        ClearBulkSelectionCommand = new ClearBulkSelectionCommand(this);
        // The feature flag is read once here; IsBulkSelectionEnabled has no setter, so a later
        // change of the flag has no effect on this instance.
        IsBulkSelectionEnabled = Zaldaren.Configuration.Features.LocalizationLayoutIssuesBulkApply.IsAvailable();
        BulkSelection.SelectionChanged += OnBulkSelectionChanged;

        // A newly loaded project replaces the whole list; LoadIssues first cancels any load still
        // running.
        projectFileLoadedSubscription = ApplicationDispatcher.Messages.Observe<ProjectFile.Messages.Loaded>()
            .ObserveOn(DispatcherScheduler.Current)
            .Subscribe(_ => LoadIssues());
        projectFileClosedSubscription = ApplicationDispatcher.Messages.Observe<ProjectFile.Messages.Closed>()
            .ObserveOn(DispatcherScheduler.Current)
            .Subscribe(_ => ClearIssues());
        // Only scope 1 filters by current scene, so other scopes need no refresh when the scene
        // changes.
        projectFileCurrentSceneChangedSubscription = ApplicationDispatcher.Messages.Observe<Project.Messages.SceneChanged>()
            .ObserveOn(DispatcherScheduler.Current)
            .Subscribe(_ =>
            {
                if (ScopeIndex == 1) RefreshIssues();
            });
        projectFileCurrentSlideChangedSubscription = ApplicationDispatcher.Messages.Observe<Project.Messages.SlideChanged>()
            .ObserveOn(DispatcherScheduler.Current)
            .Subscribe(_ =>
            {
                if (ScopeIndex == 2) RefreshIssues();
            });
        // A scene whose owner changed is re-queried as a provider collection through GetIssues.
        sceneOwnerChangedSubscription = ApplicationDispatcher.Messages.Observe<Scene.Messages.OwnerChanged>()
            .ObserveOn(DispatcherScheduler.Current)
            .Select(message => message.Scene)
            .Subscribe(GetIssues);
        // A rename needs no re-query: affected rows only raise notifications so bound scene names
        // update.
        sceneNameChangedSubscription = ApplicationDispatcher.Messages.Observe<Scene.Messages.NameChanged>()
            .ObserveOn(DispatcherScheduler.Current)
            .Select(message => message.Scene)
            .Subscribe(scene =>
            {
                foreach (var issue in Issues.Where(issue => issue.Scene == scene))
                {
                    issue.NotifySceneNameChanged();
                }
            });
        // A slide that is also a shape state re-queries its shape as well, since that shape owns
        // the state.
        slideOwnerChangedSubscription = ApplicationDispatcher.Messages.Observe<SlideBase.Messages.OwnerChanged>()
            .ObserveOn(DispatcherScheduler.Current)
            .Select(message => message.SlideBase)
            .Subscribe(slide =>
            {
                GetIssues(slide);
                if (slide is IShapeState shapeState)
                {
                    GetIssues(shapeState.Shape);
                }
            });
        // Rows on the renamed slide are renotified; when any grouping is active the whole view is
        // refreshed as well.
        slideNameChangedSubscription = ApplicationDispatcher.Messages.Observe<SlideBase.Messages.NameChanged>()
            .ObserveOn(DispatcherScheduler.Current)
            .Select(message => message.SlideBase)
            .Subscribe(slide =>
            {
                foreach (var issue in Issues.Where(issue => issue.Slide == slide))
                {
                    issue.NotifySlideNameChanged();
                }
                if (GroupByIndex > 0)
                {
                    CollectionView?.Refresh();
                }
            });
        // A shape whose owner changed is re-queried together with each of its states.
        shapeOwnerChangedSubscription = ApplicationDispatcher.Messages.Observe<Shape.Messages.OwnerChanged>()
            .ObserveOn(DispatcherScheduler.Current)
            .Select(message => message.Shape)
            .Subscribe(shape =>
            {
                GetIssues(shape);
                if (shape.HasStates)
                {
                    foreach (var state in shape.States)
                    {
                        GetIssues(state);
                    }
                }
            });
        shapeNameChangedSubscription = ApplicationDispatcher.Messages.Observe<Shape.Messages.NameChanged>()
            .ObserveOn(DispatcherScheduler.Current)
            .Select(message => message.Shape)
            .Subscribe(shape =>
            {
                foreach (var issue in Issues.Where(issue => issue.Shape == shape))
                {
                    issue.NotifyShapeNameChanged();
                }
            });
        // Throttle passes on only the last ReportIssues message of a burst, once 500 ms pass
        // without another, so only that message's shape is re-queried.
        reportIssuesSubscription = ApplicationDispatcher.Messages
            .Observe(typeof(Shape.Messages.ReportIssues))
            .OfType<Shape.Messages.IShapeMessage>()
            .Throttle(TimeSpan.FromMilliseconds(500))
            .ObserveOn(DispatcherScheduler.Current)
            .Select(message => message.Shape)
            .Subscribe(GetIssues);
        // Text box layout actions offered by issue rows.
        LayoutActions =
        [
            new TextBoxShrinkTextLayoutAction(),
            new TextBoxExpandHeightLayoutAction(),
            new TextBoxExpandWidthLayoutAction()
        ];
    }

    public ICommand ShowIssueCommand { get; }
    public ICommand ClearFilterCommand { get; }
    public ICommand AddSearchStringCommand { get; }
    public ICommand SearchKeyPressCommand { get; }
    public ICommand SelectAllCommand { get; }
    public ICommand ClearSearchCommand { get; }

    public ICommand UndoCommand { get; }

    public ICommand RedoCommand { get; }

    public ICommand ToggleAllVisibleBulkSelectionCommand { get; }

    public ICommand ClearBulkSelectionCommand { get; }

    /// <summary>
    /// False when no project is open.
    /// </summary>
    public bool IsLanguageSupported => ProjectProvider.Current?.IsMultiLanguageProject ?? false;

    public bool IsLocalizedLayoutsSupported => true;

    public bool IsBulkSelectionEnabled { get; }

    public bool AreRowActionsEnabled => BulkSelection.AreRowActionsEnabled;

    /// <summary>
    /// Bulk controls show only when the feature is on and at least one row is selected.
    /// </summary>
    public bool AreBulkControlsVisible => IsBulkSelectionEnabled && BulkSelection.HasSelection;

    /// <summary>
    /// Computed from the filtered rows only; false whenever bulk selection is disabled.
    /// </summary>
    public bool? BulkHeaderCheckState => IsBulkSelectionEnabled ? BulkSelection.GetHeaderState(VisibleIssues) : false;

    public string BulkSelectedCountText => string.Format(CultureInfo.CurrentCulture, Resources.ErrorListBulkSelectedCount, BulkSelection.SelectedCount);

    public string BulkApplyToolTip => string.Format(CultureInfo.CurrentCulture, Resources.ErrorListBulkApplyToolTip, BulkSelection.SelectedCount);

    public string BulkResetToolTip => string.Format(CultureInfo.CurrentCulture, Resources.ErrorListBulkResetToolTip, BulkSelection.SelectedCount);

    /// <summary>
    /// Order must match the ScopeIndex values tested in FilterIssues: 0 whole project, 1 current
    /// scene, 2 current slide.
    /// </summary>
    public List<string> ScopeList { get; } =
    [
        Resources.ErrorListScopeSolution,
        Resources.ErrorListScopeCurrentScene,
        Resources.ErrorListScopeCurrentSlide
    ];

    /// <summary>
    /// A new scope only changes filtering, so the setter re-filters and relabels instead of
    /// reloading.
    /// </summary>
    public int ScopeIndex
    {
        get => scopeIndex;
        set
        {
            if (scopeIndex == value) return;
            scopeIndex = value;
            NotifyPropertyChanged();
            RefreshIssues();
        }
    }

    /// <summary>
    /// True for the group-by choices that include slide: 1, 2 and 4.
    /// </summary>
    private bool IsGroupedBySlide
    {
        get
        {
            switch(GroupByIndex)
            {
                case 1:
                case 2:
                case 4:
                    return true;
                default:
                    return false;
            }

        }
    }

    /// <summary>
    /// True for the group-by choices that include language: 2, 3 and 4; FilterIssues uses it to
    /// choose between per-language rows and combined rows.
    /// </summary>
    private bool IsGroupedByLanguage
    {
        get
        {
            switch(GroupByIndex)
            {
                case 2:
                case 3:
                case 4:
                    return true;
                default:
                    return false;
            }

        }
    }


    /// <summary>
    /// Entry order matches the index numbering in ApplyGrouping; single-language projects get only
    /// None and Slide, so indices 0 and 1.
    /// </summary>
    public List<string> GroupByList
    {
        get
        {
            if (groupByList == null)
            {
                if (IsLanguageSupported)
                {
                    groupByList = new List<string>()
                    {
                        Resources.ErrorListGroupByNone,
                        Resources.ErrorListGroupBySlide,
                        Resources.ErrorListGroupBySlideThenLanguage,
                        Resources.ErrorListGroupByLanguage,
                        Resources.ErrorListGroupByLanguageThenSlide
                    };
                }
                else
                {
                    groupByList = new List<string>()
                    {
                        Resources.ErrorListGroupByNone,
                        Resources.ErrorListGroupBySlide
                    };
                }
            }
            
            return groupByList;
        }
    }


    /// <summary>
    /// Group descriptions are cleared and re-added under one deferral so the view regroups with a
    /// single refresh, then the header check state is renotified.
    /// </summary>
    public int GroupByIndex
    {
        get => groupByIndex;
        set
        {
            if (groupByIndex == value) return;

            groupByIndex = value;
            using (DeferRefresh())
            {
                ApplyGrouping();
            }

            NotifyBulkSelectionViewStateChanged();
        }
    }

    /// <summary>
    /// Only used to save and load the state of the view model between sessions.
    /// </summary>
    internal void LoadState(ErrorListViewModelState state)
    {
        // Assigns backing fields directly, so no change notifications fire and no refresh runs;
        // group-by choice is not part of the saved state.
        scopeIndex = state.ScopeIndex;
        isErrorButtonChecked = state.ShowErrors;
        isWarningButtonChecked = state.ShowWarnings;
        isMessageButtonChecked = state.ShowMessages;
        SearchStrings = new System.Collections.ObjectModel.ObservableCollection<string>(state.SearchStrings);
    }

    /// <summary>
    /// Only used to save and load the state of the view model between sessions.
    /// </summary>
    internal ErrorListViewModelState SaveState()
    {
        // Captures the same fields LoadState restores, with the search history copied into a new
        // list.
        return new ErrorListViewModelState
        {
            ScopeIndex = scopeIndex,
            ShowErrors = isErrorButtonChecked,
            ShowWarnings = isWarningButtonChecked,
            ShowMessages = isMessageButtonChecked,
            SearchStrings = SearchStrings.ToList()
        };
    }
        
    /// <summary>
    /// Replaces the rows of one provider. Rows for that shape that are not in potentialIssues are
    /// removed first; rows already in Issues are kept as they are, and any other potential issue is
    /// wrapped in a new IssueViewModel. SuspendEvents batches the collection notifications for the
    /// whole edit.
    /// </summary>
    private void ReportIssues(IIssueProvider provider, IList<IPotentialIssue> potentialIssues)
    {
        using (Issues.SuspendEvents())
        {
            foreach (var issue in Issues.Where(issue => issue.Shape == provider && !potentialIssues.Contains(issue)).ToList())
            {
                Issues.Remove(issue);
            }
            var issues = potentialIssues.ToList();
                
            // In a multi-language project a code reported in several languages gets one extra
            // combined row. Example: code X in en and fr gives a row with Languages [en, fr] plus
            // two per-language rows flagged IsPartOfGroup; FilterIssues shows the combined row
            // unless grouping by language, and the per-language rows only when grouping by
            // language.
            if (IsLanguageSupported)
            {
                var groups = issues
                    .GroupBy(issue => issue.Code, issue => issue.Language, (code, language) => new { Code = code, Languages = language.ToList() })
                    .ToList();
                foreach (var group in groups.Where(g => g.Languages.Count > 1))
                {
                    // The combined row copies the first issue with that code and carries the list
                    // of all its languages.
                    Issues.Add(new IssueViewModel(issues.First(issue => issue.Code == group.Code), this) 
                    { 
                        Languages = group.Languages 
                    });
                }

                foreach (var issue in issues)
                {
                    if (issue is IssueViewModel issueVM)
                    {
                        if(!Issues.Contains(issueVM))
                        {
                            Issues.Add(issueVM);
                            issueVM.IsPartOfGroup = groups.Any(group => group.Code == issue.Code && group.Languages.Count > 1);
                        }
                    }
                    else
                    {
                        Issues.Add(new IssueViewModel(issue, this)
                        { 
                            IsPartOfGroup = groups.Any(group => group.Code == issue.Code && group.Languages.Count > 1)
                        });
                    }
                }
            }
            else
            {
                foreach (var issue in issues)
                {
                    if (issue is IssueViewModel issueVM)
                    {
                        if (!Issues.Contains(issueVM))
                        {
                            Issues.Add(issueVM);
                        }
                    }
                    else
                    {
                        Issues.Add(new IssueViewModel(issue, this));
                    }
                }
            }
        }

        NotifyFilterButtonsChanged();
        // The status text shows only while the list is empty.
        ShowStatus = !Issues.Any();
        resolvableIssuesFound = resolvableIssuesFound || Issues.Any(issue => issue.IsResolvable);
        // Drops selections for rows that are gone so counts and bulk actions match Issues.
        BulkSelection.RetainOnly(Issues);
        // During a load the completion step renotifies once, instead of once per provider.
        if (!IsLoading)
        {
            NotifyBulkSelectionViewStateChanged();
        }
    }

    /// <summary>
    /// Re-queries every provider under one scene, slide or shape on the dispatcher thread. Rows
    /// with a pending LayoutAction survive: a fresh issue with the same shape and code is
    /// discarded, the old row is reset, and the old row is added back even when the provider no
    /// longer reports its code. Rows lost per provider count as auto-fixed; for example 3 rows
    /// before and 1 after adds 2.
    /// </summary>
    private void GetIssues(IIssueProviders issueProviders)
    {
        var providers = issueProviders.GetIssueProviders(cancellationTokenSource?.Token ?? CancellationToken.None);
        var autoFixCount = 0;

        foreach (var provider in providers)
        {
            var shapeProviders = Issues.Where(issue => issue.Shape == provider).ToList();
            // Counted before ReportIssues edits Issues, so the drop for this provider can be
            // measured afterwards.
            var startingCount = shapeProviders.Count();

            var potentialIssues = provider.GetIssues(cancellationTokenSource?.Token ?? CancellationToken.None).ToList();

            foreach (var oldIssue in shapeProviders.Where(oldIssue => oldIssue.LayoutAction != null))
            {
                // Have to iterate over a new list here because we're modifying the collection. 
                foreach (var issue in potentialIssues.ToList().Where(issue => issue.Shape == provider && issue.Code == oldIssue.Code))
                {
                    oldIssue.Reset();
                    potentialIssues.Remove(issue);
                }

                potentialIssues.Add(oldIssue);
            }

            // ReportIssues removes this shape's rows that are not in the list, which is why
            // pending rows are re-added above.
            ReportIssues(provider, potentialIssues);

            var endingCount = Issues.Count(issue => issue.Shape == provider);

            if (endingCount < startingCount)
            {
                autoFixCount += startingCount - endingCount;
            }
        }

        if (autoFixCount > 0)
        {
            // Only sent when at least one row disappeared across all providers.
            Zaldaren.Instances.AnalyticsSession.IncrementLayoutIssueFinderResolvedCount(autoFixCount);
        }
    }

    /// <summary>
    /// Records the row for CanClose, logs its analytics properties and counts the action type,
    /// using an empty name when the row has no action.
    /// </summary>
    public void ResolvedIssue(IIssueViewModel issue)
    {
        resolvedIssues.Add(issue);
        LogResolvedIssue(issue);
        Zaldaren.Instances.AnalyticsSession.IncrementLayoutActionTypeChangeCount(issue.LayoutAction?.Type.ToHumanReadableString() ?? "");
    }

    public void UnresolveIssue(IIssueViewModel issue)
    {
        // Removes one entry, so a row resolved twice needs two calls to be gone.
        if (resolvedIssues.Contains(issue))
        {
            resolvedIssues.Remove(issue);
        }
    }

    /// <summary>
    /// Moves the current item on by one; at the last item MoveCurrentToNext goes past the end and
    /// returns false, and MoveCurrentToPrevious brings it back to the last item. The view is then
    /// refreshed.
    /// </summary>
    public void Refresh()
    {
        if(!CollectionView.MoveCurrentToNext())
        {
            CollectionView.MoveCurrentToPrevious();
        }

        RefreshIssues();
    }

    /// <summary>
    /// Toggles only the rows passing the current filters, copied into a list first.
    /// </summary>
    public void ToggleAllVisibleBulkSelection()
    {
        BulkSelection.ToggleAllVisible(VisibleIssues.ToList());
        NotifyBulkSelectionViewStateChanged();
    }

    Zaldaren.Model.IStandardAnalytics StandardAnalytics
    {
        get
        {
            // Resolved from the container on the first read and reused after that.
            return dst ??= Zaldaren.Configuration.ContainerFactoryBase.Container.Resolve<Zaldaren.Model.IStandardAnalytics>();
        }
    }

    /// <summary>
    /// Re-applies filter, sort and grouping, then refreshes the severity labels, whose counts come
    /// from the filtered view.
    /// </summary>
    private void RefreshIssues()
    {
        if (clearingFilter)
        {
            return;
        }

        CollectionView?.Refresh();
        NotifyFilterButtonsChanged();
        NotifyBulkSelectionViewStateChanged();
    }

    private void NotifyFilterButtonsChanged()
    {
        NotifyPropertyChanged(nameof(ErrorButtonString));
        NotifyPropertyChanged(nameof(WarningButtonString));
        NotifyPropertyChanged(nameof(MessageButtonString));
    }

    /// <summary>
    /// Rows that pass the filter, in view order; empty when there is no view.
    /// </summary>
    private IEnumerable<IIssueViewModel> VisibleIssues => CollectionView?.OfType<IIssueViewModel>() ?? System.Array.Empty<IIssueViewModel>();

    /// <summary>
    /// Renotifies only the rows whose selection key is among the changed keys, then every
    /// bulk-related property.
    /// </summary>
    private void OnBulkSelectionChanged(object sender, BulkSelectionChangedEventArgs e)
    {
        var changedKeys = e.ChangedKeys.ToHashSet();
        foreach (var issue in Issues.Where(issue => changedKeys.Contains(BulkSelectionKey.For(issue))))
        {
            issue.NotifyBulkSelectionChanged();
        }

        NotifyPropertyChanged(nameof(AreRowActionsEnabled));
        NotifyPropertyChanged(nameof(AreBulkControlsVisible));
        NotifyPropertyChanged(nameof(BulkSelectedCountText));
        NotifyPropertyChanged(nameof(BulkApplyToolTip));
        NotifyPropertyChanged(nameof(BulkResetToolTip));
        NotifyBulkSelectionViewStateChanged();
    }

    private void NotifyBulkSelectionViewStateChanged()
    {
        if (IsBulkSelectionEnabled)
        {
            NotifyPropertyChanged(nameof(BulkHeaderCheckState));
        }
    }

    /// <summary>
    /// True when feedback is allowed, no load is running, the last load found resolvable issues and
    /// at most half of them have been resolved since. Example: 10 at load gives a limit of 5; with
    /// 7 still unresolved, 3 &lt;= 5 is true; with 4 unresolved, 6 &lt;= 5 is false.
    /// </summary>
    public bool CanCollectFeedback()
    {
        return
            ProjectProvider.Current?.CanCollectLayoutIssueFinderFeedback is true &&
            !isLoading &&
            numberOfResolvableIssues > 0 &&
            (numberOfResolvableIssues - GetNumberOfResolvableIssues()) <= (numberOfResolvableIssues / 2f);
    }

    /// <summary>
    /// Returns false only when the user cancels the save-changes dialog; with no project open it
    /// returns true without prompting.
    /// </summary>
    public bool CanClose()
    {
        if (ProjectFile.Current == null) return true;

        // Pending rows have an action chosen but not yet applied; hadIssues is read before the
        // dialog changes any row.
        var resolvableIssues = Issues.Where(issue => issue.IsResolvable && issue.LayoutAction != null && !issue.IsResolved).ToList();
        var hadIssues = Issues.Any(issue => issue.IsResolvable && issue.LayoutAction == null);

            
        if (resolvableIssues.Count != 0)
        {
            var result = SaveChangesDialog.ShowSaveChangesDialog(MainFormBase.Current.Handle);
            if (result == DialogResult.Cancel)
            {
                return false;
            }

            // Yes applies every pending action and No discards them, all under one deferred
            // refresh.
            using (DeferRefresh())
            {
                foreach (var issue in resolvableIssues)
                {
                    switch (result)
                    {
                        case DialogResult.Yes:
                            issue.Resolve();
                            break;
                        case DialogResult.No:
                            issue.LayoutAction = null;
                            break;
                    }
                }
            }

            // If there was an issue and we chose to ignore the problem 
            // and were prompted with the save changes dialog 
            // and didn't take any actions then they don't know how to fix it.
            if (result == DialogResult.No && resolvedIssues.Count == 0)
            {
                Zaldaren.Instances.AnalyticsSession.IncrementLayoutIssueFinderNoActionSavedCount();
                return true;
            }
        }

        // Recorded when resolvable issues were seen at some point, none were resolved this session
        // and some resolvable rows still have no action.
        if (resolvableIssuesFound && resolvedIssues.Count == 0 && hadIssues)
        {
            Zaldaren.Instances.AnalyticsSession.IncrementLayoutIssueFinderNoActionTakenCount();
        }

        return true;
    }

    private int GetNumberOfResolvableIssues()
    {
        return Issues.Count(issue => issue.IsResolvable && !issue.IsResolved);
    }

    /// <summary>
    /// Starts a full reload without waiting for it. ClearIssues cancels any earlier load, and a new
    /// token source becomes the shared one. The job then runs through the container's
    /// JoinableTaskFactory and finishes on the dispatcher.
    /// </summary>
    public void LoadIssues()
    {
        ClearIssues();
        NotifyFilterButtonsChanged();
        InitializeCollectionView();

        LoadProgressValue = 0;
        IsLoading = true;
        ShowStatus = true;
        var joinableTaskFactory = Zaldaren.Configuration.ContainerFactoryBase.Container.Resolve<JoinableTaskFactory>();
        var tokenSource = new CancellationTokenSource();
        cancellationTokenSource = tokenSource;
        _ = joinableTaskFactory.RunAsync(async () =>
        {
            try
            {
                // ConfigureAwait(false) lets the continuation run on a pool thread, so the
                // completion work below is posted back to the dispatcher.
                await LoadIssuesAsync(tokenSource.Token).ConfigureAwait(false);
            }
            catch (AggregateException)
            {
                // Provider failures still let the load finish below.
            }
         
            // Completion on the UI thread: snapshots the resolvable count for CanCollectFeedback,
            // resets progress, ensures the view exists, renotifies the header state, announces
            // IssuesLoaded and logs usage analytics.
            await dispatcher.BeginInvoke(() =>
            {
                numberOfResolvableIssues = GetNumberOfResolvableIssues();
                LoadProgressValue = 0;
                IsLoading = false;
                InitializeCollectionView();
                NotifyBulkSelectionViewStateChanged();

                ApplicationDispatcher.Messages.Dispatch(new Messages.IssuesLoaded());
                LogAnalytics();

                // A newer LoadIssues may already have stored its own source; the shared field is
                // only cleared while it still holds this one, and this load's source is disposed
                // either way.
                if (cancellationTokenSource == tokenSource)
                {
                    cancellationTokenSource = null;
                }
                tokenSource.Dispose();
            });
        });
    }

    /// <summary>
    /// Runs on a pool thread. The provider count is set with a blocking Invoke, then providers are
    /// queried in parallel, at most one per processor. Each result list is posted at Render
    /// priority; the posted callback drops it if the load was cancelled, skips ReportIssues for an
    /// empty list and still advances progress.
    /// </summary>
    public Task LoadIssuesAsync(CancellationToken cancellationToken)
    {
        return Task.Run(() =>
        {
            var providers = GetIssueProviders().ToList();
            dispatcher.Invoke(() => LoadProgressCount = providers.Count);

            var parallelOptions = new ParallelOptions
            {
                CancellationToken = cancellationToken,
                MaxDegreeOfParallelism = Environment.ProcessorCount
            };

            // Failures from all providers are collected so one failing provider does not stop the
            // others; they are thrown together as one AggregateException after the loop.
            var exceptions = new ConcurrentQueue<Exception>();
            Parallel.ForEach(providers, parallelOptions, (provider) =>
            {
                try
                {
                    var issues = provider.GetIssues(cancellationToken).ToList();
                    dispatcher.BeginInvoke(DispatcherPriority.Render, (IList<IPotentialIssue> issueList) =>
                    {
                        if (cancellationToken.IsCancellationRequested)
                        {
                            return;
                        }
                        if (issueList != null && issueList.Count() > 0)
                        {
                            ReportIssues(provider, issueList);
                        }

                        LoadProgressValue += 1;
                    }, issues);
                }
                catch (OperationCanceledException)
                {
                    // Cancellation is expected here and is ignored.
                }
                catch (Exception e)
                {
                    exceptions.Enqueue(e);
                }
                
            });

            if (!exceptions.IsEmpty)
            {
                throw new AggregateException(exceptions);
            }
        }, cancellationToken);
    }

    /// <summary>
    /// No open project yields no providers, so the load reports nothing.
    /// </summary>
    private IEnumerable<IIssueProvider> GetIssueProviders()
    {
        return ProjectProvider.Current?.GetIssueProviders() ?? Enumerable.Empty<IIssueProvider>();
    }

    private void ClearIssues()
    {
        // Cancels the running load, if any; results it has already posted before this are dropped
        // when they arrive on the dispatcher.
        cancellationTokenSource?.Cancel(false);
        // Emptying Issues also empties the view; the bulk selection is cleared as well so no key
        // refers to a removed row.
        Issues.Clear();
        BulkSelection.Clear();
    }

    /// <summary>
    /// Sends one usage event per issue code with its row count; for example 3 rows of code A and 1
    /// of code B send two events, counted 3 and 1. Also counts a load with actions and flags the
    /// project's tracker when any row can show actions.
    /// </summary>
    private void LogAnalytics()
    {
        var issueTypeCounts = Issues.GroupBy(issue => issue.Code)
            .Select(group => new {group.Key, Count = group.Count()})
            .ToDictionary(group => group.Key, group => group.Count);
        foreach (var issueTypeCount in issueTypeCounts)
        {
            Zaldaren.Instances.Analytics.Track("layout-issue-finder-usage", new Dictionary<string, object>
            {
                { "project-id", ProjectFile.Current.Guid.ToString() },
                { "layout-issue-finder-issue-type", Enum.GetName(typeof(IssueCode), issueTypeCount.Key) },
                { "layout-issue-finder-issue-type-count", issueTypeCount.Value }
            });
        }


        if (Issues.Any(issue => issue.CanShowActions))
        {
            Zaldaren.Instances.AnalyticsSession.IncrementLayoutIssueFinderWithActionsLoadCount();
                
            if(ProjectFile.Current.LayoutIssuesAnalyticsTracker is ILayoutIssuesAnalyticsTracker layoutIssuesAnalyticsTracker)
            {
                layoutIssuesAnalyticsTracker.UsesLayoutIssueFinder = true;
            }
        }
    }

    private void LogResolvedIssue(IIssueViewModel issue)
    {
        var properties = issue.CreateAnalyticsProperties();
        // Rows that supply no properties are not tracked.
        if (properties != null)
        {
            StandardAnalytics.Track("Storyline Layout Resolved Issue", properties);
        }
    }

    /// <summary>
    /// Rebuilds the grouping from GroupByIndex: 1 by Group, 2 by Group then Language, 3 by
    /// Language, 4 by Language then Group; 0 and any other index leave the view ungrouped. The
    /// collectionView field must already be set, which the callers' DeferRefresh ensures.
    /// </summary>
    private void ApplyGrouping()
    {
        collectionView.GroupDescriptions.Clear();

        if (GroupByIndex == 1)
        {
            CollectionView.GroupDescriptions.Add(new PropertyGroupDescription { PropertyName = nameof(IIssueViewModel.Group) });
        }
        else if (GroupByIndex == 2)
        {
            CollectionView.GroupDescriptions.Add(new PropertyGroupDescription { PropertyName = nameof(IIssueViewModel.Group) });
            CollectionView.GroupDescriptions.Add(new PropertyGroupDescription { PropertyName = nameof(IIssueViewModel.Language) });
        }
        else if (GroupByIndex == 3)
        {
            CollectionView.GroupDescriptions.Add(new PropertyGroupDescription { PropertyName = nameof(IIssueViewModel.Language) });
        }
        else if (GroupByIndex == 4)
        {
            CollectionView.GroupDescriptions.Add(new PropertyGroupDescription { PropertyName = nameof(IIssueViewModel.Language) });
            CollectionView.GroupDescriptions.Add(new PropertyGroupDescription { PropertyName = nameof(IIssueViewModel.Group) });
        }
    }

    /// <summary>
    /// Creates the view once: the default view of Issues, shared with any control bound to the
    /// collection, gets the filter, sorting by SlideName then ShapeName, and grouping.
    /// collectionView is assigned before DeferRefresh runs, so the getter's own call back into this
    /// method returns at once instead of looping.
    /// </summary>
    private void InitializeCollectionView()
    {
        if (collectionView == null)
        {
            collectionView = CollectionViewSource.GetDefaultView(Issues);

            using (DeferRefresh())
            {
                collectionView.Filter += FilterIssues;
                collectionView.SortDescriptions.Add(new SortDescription 
                { 
                    Direction = ListSortDirection.Ascending, 
                    PropertyName = nameof(IIssueViewModel.SlideName) 
                });
                collectionView.SortDescriptions.Add(new SortDescription 
                { 
                    Direction = ListSortDirection.Ascending, 
                    PropertyName = nameof(IIssueViewModel.ShapeName) 
                });
                ApplyGrouping();
            }
        }
    }

    public List<ILayoutAction> LayoutActions { get; }
    
    /// <summary>
    /// SuspendEvents on this collection lets ReportIssues batch its notifications.
    /// </summary>
    public SuspendableObservableCollection<IssueViewModel> Issues { get; } = new();

    /// <summary>
    /// Search history, most recent first.
    /// </summary>
    public System.Collections.ObjectModel.ObservableCollection<string> SearchStrings { get; set; } = new();

    /// <summary>
    /// Each severity setter also renotifies IsFilterButtonEnabled and re-filters; the three setters
    /// follow the same pattern.
    /// </summary>
    public bool IsErrorButtonChecked
    {
        get => isErrorButtonChecked;
        set
        {
            if (isErrorButtonChecked == value) return;
            isErrorButtonChecked = value;
            NotifyPropertyChanged(nameof(IsErrorButtonChecked));
            NotifyPropertyChanged(nameof(IsFilterButtonEnabled));
            RefreshIssues();
        }
    }

    public bool IsWarningButtonChecked
    {
        get => isWarningButtonChecked;
        set
        {
            if (isWarningButtonChecked == value) return;
            isWarningButtonChecked = value;
            NotifyPropertyChanged(nameof(IsWarningButtonChecked));
            NotifyPropertyChanged(nameof(IsFilterButtonEnabled));
            RefreshIssues();
        }
    }

    public bool IsMessageButtonChecked
    {
        get => isMessageButtonChecked;
        set
        {
            if (isMessageButtonChecked == value) return;
            isMessageButtonChecked = value;
            NotifyPropertyChanged(nameof(IsMessageButtonChecked));
            NotifyPropertyChanged(nameof(IsFilterButtonEnabled));
            RefreshIssues();
        }
    }

    /// <summary>
    /// True when any severity is hidden, which the clear-filter control depends on.
    /// </summary>
    public bool IsFilterButtonEnabled => 
        !IsErrorButtonChecked || !IsWarningButtonChecked || !IsMessageButtonChecked;

    public IIssueViewModel SelectedIssue { get; set; }

    public bool IsLoading
    {
        get => isLoading;
        set
        {
            if (isLoading == value)
            {
                return;
            }

            isLoading = value;
            NotifyPropertyChanged(nameof(IsLoading));
            NotifyPropertyChanged(nameof(StatusString));
        }
    }

    public bool ShowStatus
    {
        get => showStatus;
        set
        {
            if (showStatus == value)
            {
                return;
            }

            showStatus = value;
            NotifyPropertyChanged(nameof(StatusString));
            NotifyPropertyChanged();
        }
    }

    /// <summary>
    /// One status text serves both states; it shows while ShowStatus is true, during a load and
    /// when the list is empty.
    /// </summary>
    public string StatusString
    {
        get
        {
            return IsLoading ? Resources.ErrorListStatusCheckingForIssues : Resources.ErrorListStatusNoIssuesFound;
        }
    }

    public bool IsSearching
    {
        get => isSearching;
        set
        {
            if (isSearching == value) return;
            isSearching = value;
            NotifyPropertyChanged();
        }
    }

    /// <summary>
    /// Equality ignores case, so changing only the case of the text changes nothing and does not
    /// refilter. IsSearching goes true before the refresh and back to false at Background priority,
    /// after queued higher-priority dispatcher work.
    /// </summary>
    public string SearchString
    {
        get => searchString;
        set
        {
            if (string.Equals(searchString, value, StringComparison.OrdinalIgnoreCase)) return;
            IsSearching = !string.IsNullOrWhiteSpace(value);
            try
            {
                searchString = value;
                NotifyPropertyChanged();
                NotifyPropertyChanged(nameof(HasSearchString));
                RefreshIssues();
            }
            finally
            {
                dispatcher.BeginInvoke(() => IsSearching = false, DispatcherPriority.Background);
            }
        }
    }

    /// <summary>
    /// Blank input is ignored. A term already present ignoring case moves to the front with its
    /// stored casing; for example ["Title", "Logo"] plus "logo" becomes ["Logo", "Title"]. The list
    /// is then trimmed to MaxSearchStringCount.
    /// </summary>
    public void AddSearchString(string searchString)
    {
        if (string.IsNullOrWhiteSpace(searchString))
        {
            return;
        }

        var existingTerm = SearchStrings.FirstOrDefault(text => text.Equals(searchString, StringComparison.OrdinalIgnoreCase));
        if (existingTerm != null)
        {
            SearchStrings.Move(SearchStrings.IndexOf(existingTerm), 0);
        }
        else
        {
            SearchStrings.Insert(0, searchString);
        }

        while (SearchStrings.Count > MaxSearchStringCount)
        {
            SearchStrings.RemoveAt(SearchStrings.Count - 1);
        }
    }

    /// <summary>
    /// Picking an item moves it to the front of the history like AddSearchString, without trimming
    /// and without changing SearchString; blank values are ignored.
    /// </summary>
    public string SelectedSearchItem
    {
        get => selectedSearchItem;
        set
        {
            if (string.IsNullOrWhiteSpace(value) || string.Equals(selectedSearchItem, value, StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            selectedSearchItem = value;

            var existingTerm = SearchStrings.FirstOrDefault(text => text.Equals(selectedSearchItem, StringComparison.OrdinalIgnoreCase));
            if (existingTerm != null)
            {
                SearchStrings.Move(SearchStrings.IndexOf(existingTerm), 0);
            }
            else
            {
                SearchStrings.Insert(0, selectedSearchItem);
            }
        }
    }

    /// <summary>
    /// Text made only of whitespace counts here, though FilterIssues ignores it.
    /// </summary>
    public bool HasSearchString => !string.IsNullOrEmpty(SearchString);

    public double LoadProgressValue
    {
        get => loadProgressValue;
        set
        {
            if (loadProgressValue == value) return;
            loadProgressValue = value;
            NotifyPropertyChanged();
        }
    }

    public double LoadProgressCount
    {
        get => loadProgressCount;
        set
        {
            if (loadProgressCount == value) return;

            loadProgressCount = value;
            NotifyPropertyChanged();
        }
    }

    /// <summary>
    /// Reading this creates the view on first use, so refreshes and counts never see a missing view
    /// once Issues exists.
    /// </summary>
    private ICollectionView CollectionView
    {
        get
        {
            InitializeCollectionView();
            return collectionView;
        }
    }

    public void ClearSearch()
    {
        SearchString = string.Empty;
    }
        
    /// <summary>
    /// With clearingFilter set, the three toggles skip their refreshes; the view refreshes once
    /// afterwards, and labels update after the flag is cleared.
    /// </summary>
    public void ClearFilter()
    {
        clearingFilter = true;
        try
        {
            using (DeferRefresh())
            {
                IsErrorButtonChecked = true;
                IsWarningButtonChecked = true;
                IsMessageButtonChecked = true;
            }
            CollectionView.Refresh();
        }
        finally
        {
            clearingFilter = false;
        }
            
        NotifyFilterButtonsChanged();
    }

    /// <summary>
    /// Callers dispose the result to end the deferral; the getter creates the view first.
    /// </summary>
    private IDisposable DeferRefresh()
    {
        return CollectionView?.DeferRefresh();
    }
        
    /// <summary>
    /// Checks in order: search text in any of four fields, scope, language row choice, resolved
    /// state, then the severity toggle. Rows of any other type are hidden.
    /// </summary>
    private bool FilterIssues(object obj)
    {
        bool ContainsSearchString(string value)
        {
            // A null or blank field never matches. Whitespace is removed from both the field and
            // the search text before matching.
            return !string.IsNullOrWhiteSpace(value) && value.RemoveWhitespace().Contains(SearchString.RemoveWhitespace(), StringComparison.CurrentCultureIgnoreCase);
        }

        if (obj is not IssueViewModel issue)
        {
            return false;
        }

        if (!string.IsNullOrWhiteSpace(SearchString))
        {
            if (!ContainsSearchString(issue.Description) &&
                !ContainsSearchString(issue.SceneName) &&
                !ContainsSearchString(issue.SlideName) &&
                !ContainsSearchString(issue.ShapeName))
            {
                return false;
            }
        }

        // Scope 1 keeps only rows whose scene is the current scene.
        if (ScopeIndex == 1 && issue.Scene != ProjectProvider.CurrentScene)
        {
            return false;
        }

        // Scope 2 compares root slides, so rows whose slide shares the current slide's root also
        // pass; when both sides are null they match.
        if (ScopeIndex == 2)
        {
            if (issue.Slide?.RootSlide != ProjectProvider.CurrentSlide?.RootSlide)
            {
                return false;
            }
        }

        // Combined multi-language rows and their per-language rows are never shown together, as
        // set up in ReportIssues.
        if (IsLanguageSupported)
        {
            if (IsGroupedByLanguage && issue.Languages.Count > 1)
            {
                return false;
            }

            if (!IsGroupedByLanguage && issue.IsPartOfGroup)
            {
                return false;
            }
        }

        if (issue.IsResolved)
        {
            return false;
        }

        bool IsFilterButtonChecked()
        {
            return issue.Severity switch
            {
                IssueSeverity.Error => IsErrorButtonChecked,
                IssueSeverity.Warning => IsWarningButtonChecked,
                IssueSeverity.Message => IsMessageButtonChecked,
                _ => false
            };
        }

        // Severities other than the three toggled ones are never shown.
        return IsFilterButtonChecked();
    }

    /// <summary>
    /// Counts every row of a severity, whether or not it passes the filter.
    /// </summary>
    private int IssueSeverityCount(IssueSeverity issueSeverity)
    {
        return Issues.Count(issue => issue.Severity == issueSeverity);
    }

    /// <summary>
    /// Counts only rows passing the filter; 0 when there is no view.
    /// </summary>
    private int FilteredIssueSeverityCount(IssueSeverity issueSeverity)
    {
        return CollectionView?.OfType<IssueViewModel>().Count(issue => issue.Severity == issueSeverity) ?? 0;
    }

    /// <summary>
    /// Builds a severity button label from two formats: the all format gets the total, the filtered
    /// format gets shown and total counts. With scope 0 and no search, counting the view is skipped
    /// and the toggle decides: 5 errors with errors hidden gives the filtered format with 0 and 5.
    /// Otherwise, for example, 2 of 5 errors on the current slide gives the filtered format with 2
    /// and 5.
    /// </summary>
    private string CalcButtonString(IssueSeverity issueSeverity)
    {
        bool IsFilterButtonChecked()
        {
            return issueSeverity switch
            {
                IssueSeverity.Error => IsErrorButtonChecked,
                IssueSeverity.Warning => IsWarningButtonChecked,
                IssueSeverity.Message => IsMessageButtonChecked,
                _ => false
            };
        }

        string GetAllIssuesString()
        {
            return issueSeverity switch
            {
                IssueSeverity.Error => Resources.ErrorListShowAllErrors,
                IssueSeverity.Warning => Resources.ErrorListShowAllWarnings,
                IssueSeverity.Message => Resources.ErrorListShowAllMessages,
                _ => string.Empty
            };
        }

        string GetFilteredIssuesString()
        {
            return issueSeverity switch
            {
                IssueSeverity.Error => Resources.ErrorListShowFilteredErrors,
                IssueSeverity.Warning => Resources.ErrorListShowFilteredWarnings,
                IssueSeverity.Message => Resources.ErrorListShowFilteredMessages,
                _ => string.Empty
            };
        }

        var numberOfSeverityIssues = IssueSeverityCount(issueSeverity);
        var allIssuesString = GetAllIssuesString();
        var filteredIssuesString = GetFilteredIssuesString();
        // With no rows of this severity the all format is used with 0.
        if (numberOfSeverityIssues == 0)
        {
            return string.Format(allIssuesString, numberOfSeverityIssues);
        }

        if (ScopeIndex == 0 && string.IsNullOrWhiteSpace(SearchString))
        {
            return IsFilterButtonChecked() 
                ? string.Format(allIssuesString, numberOfSeverityIssues)
                : string.Format(filteredIssuesString, 0, numberOfSeverityIssues);
        }

        var numberOfSeverityIssuesWithFilters = FilteredIssueSeverityCount(issueSeverity);
        return numberOfSeverityIssues == numberOfSeverityIssuesWithFilters
            ? string.Format(allIssuesString, numberOfSeverityIssues)
            : string.Format(filteredIssuesString, FilteredIssueSeverityCount(issueSeverity), numberOfSeverityIssues);
    }

    public string ErrorButtonString => CalcButtonString(IssueSeverity.Error);

    public string WarningButtonString => CalcButtonString(IssueSeverity.Warning);

        
    public string MessageButtonString => CalcButtonString(IssueSeverity.Message);

    /// <summary>
    /// Stops every message handler and disposes the token source of a load still recorded.
    /// </summary>
    public void Dispose()
    {
        projectFileLoadedSubscription?.Dispose();
        projectFileClosedSubscription?.Dispose();
        projectFileCurrentSceneChangedSubscription?.Dispose();
        projectFileCurrentSlideChangedSubscription?.Dispose();
        sceneOwnerChangedSubscription?.Dispose();
        sceneNameChangedSubscription?.Dispose();
        slideOwnerChangedSubscription?.Dispose();
        slideNameChangedSubscription?.Dispose();
        shapeOwnerChangedSubscription?.Dispose();
        shapeNameChangedSubscription?.Dispose();
        reportIssuesSubscription?.Dispose();
        cancellationTokenSource?.Dispose();
    }

    /// <summary>
    /// IssuesLoaded is dispatched when each LoadIssues run reaches its completion step on the
    /// dispatcher.
    /// </summary>
    public static class Messages
    {
        public sealed class IssuesLoaded
        {
        }
    }
}
