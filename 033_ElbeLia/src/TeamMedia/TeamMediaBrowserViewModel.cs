/*
 * Backs a team media browser dialog by loading the team's folders from ITeamMedia into a tree of
 * FolderViewModel objects. It tracks the current folder, the search text, the media type filters,
 * the selection and the connection state, and exposes counts and labels computed on demand for
 * binding. Archive, delete, restore and move first change the local tree by reassigning
 * ParentFolder, then await the server calls in parallel and put failed items back. The constructor
 * starts LoadFoldersAsync and keeps it as Initialization, and lookups into rootFolders depend on
 * that load having finished.
 */
using System;
using Zaldaren.Threading;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using Zaldaren.Collections;
using Zaldaren.Collections.Generic;
using Zaldaren.Collections.ObjectModel;
using Zaldaren.Doubles.IO;
using Zaldaren.IO;
using ElbeLia.Subscription;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms;
using ConnectionStatus = Zaldaren.ThreeSixty.Model.ConnectionStatus;
using ITeam = ElbeLia.Subscription.ITeam;
using Instances = Zaldaren.Windows.Forms.Instances;
using static Zaldaren.EnumExtensions;

namespace ElbeLia.TeamMedia
{
    public sealed class TeamMediaBrowserViewModel : NotifyPropertyChangedSource, IDisposable
    {
        #region Constructor & Init

        /// <summary>
        /// Stores the services, wires the sort comparer and the three type filters to refresh
        /// whichever view is showing, and starts the asynchronous folder load without awaiting it.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "CognitiveComplexity")]
        public TeamMediaBrowserViewModel(ITeamMedia teamMedia, ITeam team,
            TeamMediaBrowserDialogContexts browserContext,
            IUserInteractions userInteractions, IToastNotifications toastNotifications,
            IFileInfoFactory fileInfoFactory, TeamMediaDiagnosticsHelper diagnostics, System.Windows.Threading.Dispatcher dispatcher)
        {
            TeamMedia = teamMedia;
            Team = team;
            this.browserContext = browserContext;
            this.fileInfoFactory = fileInfoFactory;
            this.diagnostics = diagnostics;
            Dispatcher = dispatcher;
            UserInteractions = userInteractions;
            ToastNotifications = toastNotifications;
            // One upload progress factory is shared by every FolderViewModel built in
            // LoadFoldersAsync, so restored uploads and new ones are tracked in one place.
            mediaUploadProgressFactory = new MediaUploadProgressFactory(teamMedia, fileInfoFactory, toastNotifications);
            // An empty Private folder with no media gives CurrentFolder a non-null value until
            // loading finishes, because the count, selection and visibility getters dereference
            // CurrentFolder without a null check.
            var privateFolder = new Folder
            {
                Id = FolderType.Private.StringValue(), Name = FolderType.Private.ToString(), Media = Array.Empty<Medium>()
            };
            currentFolder = new FolderViewModel(privateFolder, null, this,null);

            if (Instances.EnvironmentSettings is IEnvironmentSettings s)
            {
                // The saved sort mode is cast straight to CompareModes, so the stored number must
                // match a member of that enum.
                FolderContentItemComparer.CompareMode = (CompareModes)Instances.EnvironmentSettings.TeamMediaSortMode;
            }

            // A change to the comparer only re-sorts the view now on screen, the search view while
            // searching or the current folder's grid otherwise.
            FolderContentItemComparer.PropertyChanged += (_, _) =>
            {
                if (IsSearching)
                {
                    SearchMediaView.Refresh();
                }
                else
                {
                    GridContentsView.Refresh();
                }
            };

            // Exactly three filters exist, and FilterText relies on that count; each starts
            // enabled when no environment settings are present.
            MediaTypeFilters = new ObservableCollection<MediaTypeFilter>
            {
                new MediaTypeFilter(MediaType.Image, Instances.EnvironmentSettings?.TeamMediaFilterImage ?? true),
                new MediaTypeFilter(MediaType.Vector, Instances.EnvironmentSettings?.TeamMediaFilterVector ?? true),
                new MediaTypeFilter(MediaType.Video, Instances.EnvironmentSettings?.TeamMediaFilterVideo ?? true)
            };

            foreach (MediaTypeFilter mediaTypeFilter in MediaTypeFilters)
            {
                // Toggling a filter refreshes the visible view, makes the current folder's
                // subfolders recompute their own filtered state when not searching, and raises the
                // text properties that depend on the filters.
                mediaTypeFilter.PropertyChanged += (_, _) =>
                {
                    if (IsSearching)
                    {
                        SearchMediaView.Refresh();
                    }
                    else
                    {
                        GridContentsView.Refresh();
                        CurrentFolder.Subfolders.ForEach(subFolder => subFolder.NotifyFilterChanged());
                    }

                    NotifyPropertyChanged(nameof(FilterText));
                    NotifyPropertyChanged(nameof(MediaCountString));
                    NotifyPropertyChanged(nameof(SubfoldersCountString));
                };
            }

            // Callers that need the folder tree or rootFolders must await Initialization first.
            Initialization = LoadFoldersAsync(teamMedia, Diagnostics);
        }

        /// <summary>
        /// Builds the folder tree from the flat list returned by GetFoldersAsync, picks the root
        /// folders, then opens the last used folder or the Private root; IsLoading stays true until
        /// the finally block runs, even if a call throws.
        /// </summary>
        private async Task LoadFoldersAsync(ITeamMedia teamMedia, TeamMediaDiagnosticsHelper diagnosticsHelper)
        {
            using var _ = diagnosticsHelper.LogElapsedTime(nameof(LoadFoldersAsync));

            try
            {
                IsLoading = true;

                // ConfigureAwait(true) keeps each continuation on the captured context, which
                // matters because the code after it sets bound properties and fills Directories.
                ConnectionState = await teamMedia.GetConnectionStatusAsync().ConfigureAwait(true);

                var isIndividual = teamMedia.SubscriptionType == SubscriptionType.Individual;
                var allFolders = await teamMedia.GetFoldersAsync().ConfigureAwait(true);
                // Individual subscriptions never see shared folders, so the Shared root is
                // filtered out here and is not looked up below.
                var filteredFolders = isIndividual ? allFolders.Where(folder => !folder.IsShared).ToArray() : allFolders;

                var currentUploads = await teamMedia.GetFilesCurrentlyBeingProcessedAsync().ConfigureAwait(true);
                // Uploads still being processed are restored into the factory before any
                // FolderViewModel is built with it.
                mediaUploadProgressFactory.Restore(currentUploads);

                var lookup = new Dictionary<string, FolderViewModel>();

                // A parent is found only if it appeared earlier in the list, so the server order
                // has to put parents before children; a folder whose parent comes later is left
                // without a ParentFolder.
                foreach (var folder in filteredFolders)
                {
                    var viewModel = new FolderViewModel(folder, null, this,mediaUploadProgressFactory);
                    lookup[folder.Id] = viewModel;
                    if (folder.IsRoot)
                    {
                        rootFolders[folder.FolderType] = viewModel;
                    }
                    else
                    {
                        if (lookup.TryGetValue(folder.ParentFolderId, out var parentViewModel))
                        {
                            //always put shared and deleted below their respective root
                            if (folder.FolderType != parentViewModel.FolderType)
                            {
                                // Example: a folder of type Deleted whose parent is a Private
                                // folder is hung under the Deleted root instead; the root for that
                                // type must already be in rootFolders, otherwise the indexer
                                // throws.
                                parentViewModel = rootFolders[folder.FolderType];
                            }

                            viewModel.ParentFolder = parentViewModel;
                        }
                    }
                }

                // Every root named here must have come back from the server, or the dictionary
                // indexer throws KeyNotFoundException and loading ends in the finally block.
                var roots = isIndividual
                    ? new[] {rootFolders[FolderType.Private], rootFolders[FolderType.Deleted],}
                    : new[]
                    {
                        rootFolders[FolderType.Private], rootFolders[FolderType.Shared], rootFolders[FolderType.Deleted],
                    };
                Directories.AddRange(roots);
                NotifyPropertyChanged(nameof(Directories));

                // An empty id falls through to the Private root, as does an id that no longer
                // exists; the expanded ancestors make the restored folder visible in the tree.
                if (TryGetFolderById(Instances.EnvironmentSettings?.TeamMediaLastDirectory ?? String.Empty,
                        out var folderViewModel) && folderViewModel != null)
                {
                    folderViewModel.IsExpanded = true; //expand self
                    folderViewModel.Parents().ForEach(parent => parent.IsExpanded = true); //expand the parents
                    CurrentFolder = folderViewModel;
                }
                else
                {
                    CurrentFolder = rootFolders[FolderType.Private];
                }
            }
            finally
            {
                IsLoading = false;
            }
        }

        #endregion

        #region Media Loading

        /// <summary>
        /// Raises every count, selection and visibility property that depends on the contents of
        /// the current folder.
        /// </summary>
        internal void NotifyFolderCollectionChanged()
        {
            NotifyPropertyChanged(nameof(SubfoldersCountString));
            NotifyPropertyChanged(nameof(MediaCountString));
            NotifyPropertyChanged(nameof(SelectAll));
            NotifyPropertyChanged(nameof(SelectedSubfolders));
            NotifyPropertyChanged(nameof(SubfoldersSelectedString));
            NotifyPropertyChanged(nameof(SelectedSubfolder));
            NotifyPropertyChanged(nameof(SelectionState));
            NotifyPropertyChanged(nameof(IsDetailsVisible));
        }

        /// <summary>
        /// Throws KeyNotFoundException with the id as message when TryGetFolderById finds nothing.
        /// </summary>
        internal FolderViewModel GetFolderById(string id)
        {
            if (TryGetFolderById(id, out var result))
            {
                return result;
            }

            throw new KeyNotFoundException(id);
        }

        /// <summary>
        /// Walks the whole tree depth first from every root in Directories, so the cost grows with
        /// the number of folders; the first folder whose Folder.Id equals id wins.
        /// </summary>
        internal bool TryGetFolderById(string id, out FolderViewModel result)
        {
            result = null;
            foreach (FolderViewModel folderViewModel in Directories.Traverse(model => model.Subfolders))
            {
                if (folderViewModel.Folder?.Id == id)
                {
                    result = folderViewModel;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Searches the media of every folder reachable from Directories, not AllMedia, so a medium
        /// detached from the tree is not found.
        /// </summary>
        internal bool TryGetMediumById(string id, out MediumViewModel result)
        {
            result = null;
            foreach (FolderViewModel folderViewModel in Directories.Traverse(model => model.Subfolders))
            {
                foreach (MediumViewModel mediumViewModel in folderViewModel.Media)
                {
                    if (mediumViewModel.Id == id)
                    {
                        result = mediumViewModel;
                        return true;
                    }
                }
            }

            return false;
        }

        internal void MediumSelectionChanged()
        {
            NotifyPropertyChanged(nameof(IsOkayEnabled));
            NotifyPropertyChanged(nameof(SelectedMedium));
            NotifyPropertyChanged(nameof(SelectAll));
            NotifyPropertyChanged(nameof(SelectedMedia));
            NotifyPropertyChanged(nameof(MediaSelectedString));
            NotifyPropertyChanged(nameof(SelectionState));
        }

        internal void SubfolderSelectionChanged()
        {
            NotifyPropertyChanged(nameof(SubfoldersSelectedString));
            NotifyPropertyChanged(nameof(SelectionState));
        }

        #endregion


        #region IS:SRC

        /// <summary>
        /// Reads through CurrentFolder each time, so after CurrentFolder changes the
        /// GridContentsView notification makes bindings pick up the new folder's view.
        /// </summary>
        public ICollectionView GridContentsView => CurrentFolder.ContentsView;

        public ObservableCollection<MediaTypeFilter> MediaTypeFilters { get; }

        /// <summary>
        /// Example: with Image and Video enabled and Vector off, the result is the XAndY format
        /// filled with the two converted type names in the order the filters were created.
        /// </summary>
        public string FilterText
        {
            get
            {
                var filters = MediaTypeFilters.Where(filter => filter.IsEnabled).ToList();
                if (filters.Count == 3)
                {
                    return Zaldaren.Resources.Properties.Resources.All;
                }

                if (filters.Count == 2)
                {
                    return string.Format(CultureInfo.CurrentCulture, Properties.Resources.XAndY,
                        filters[0].Type.Convert(), filters[1].Type.Convert());
                }

                if (filters.Any())
                {
                    return filters[0].Type.Convert();
                }

                return Zaldaren.Resources.Properties.Resources.None;
            }
        }

        /// <summary>
        /// Shows the subfolder count when the folder has subfolders, falls back to the media count
        /// when it only has media, and is empty when it has neither.
        /// </summary>
        public string SubfoldersCountString
        {
            get
            {
                if (CurrentFolder.HasSubfolders)
                {
                    var count = CurrentFolder.Subfolders.Count();

                    return count == 1
                        ? Properties.Resources.OneFolder
                        : string.Format(CultureInfo.CurrentCulture, Properties.Resources.SomeFolders,
                            count);
                }

                return CurrentFolder.HasMedia ? MediaCountString : string.Empty;
            }
        }

        #endregion

        #region Search

        /// <summary>
        /// Created lazily together with searchMediaView by the SearchMediaView getter.
        /// </summary>
        private CollectionViewSource searchMediaViewSource;

        /// <summary>
        /// The view is built once over AllMedia with the shared comparer and the search filter, and
        /// its collection change handler is attached only at that time, so SearchResultsCountString
        /// updates whenever the view's contents change.
        /// </summary>
        public ListCollectionView SearchMediaView
        {
            get
            {
                if (searchMediaViewSource == null || searchMediaView == null)
                {
                    searchMediaViewSource = MediumViewModel
                        .GetMediaView(AllMedia, FolderContentItemComparer, SearchMediaFilterFunction);

                    searchMediaView = (ListCollectionView)searchMediaViewSource.View;
                    ((System.Collections.Specialized.INotifyCollectionChanged)searchMediaView).CollectionChanged += (_, _) => { NotifyPropertyChanged(nameof(SearchResultsCountString)); };
                }

                return searchMediaView;
            }
        }

        /// <summary>
        /// Media detached from the tree (no ParentFolder) and deleted media never show in search
        /// results; the rest must pass the type filter, match the trimmed search text and, when
        /// offline, be available offline.
        /// </summary>
        private bool SearchMediaFilterFunction(object obj)
        {
            if (obj is MediumViewModel medium && medium.ParentFolder != null && !medium.IsDeleted)
            {
                // A media type with no matching filter entry counts as disabled.
                var isEnabled = MediaTypeFilters.FirstOrDefault(type => type.Type == medium.MediumType)?.IsEnabled ?? false;
                return isEnabled && medium.IsSearchMatch(trimmedSearchString) &&
                       (!IsOffline || medium.IsAvailableOffline);
            }
            
            return false;
        }
        
        /// <summary>
        /// Compares the total media count of the current folder with the number that pass
        /// ContentsViewFilterFunction. Example: 5 media with 3 passing gives SomeItemsSomeShown
        /// with 5 and 3, while 4 of 4 passing gives the plain SomeItems text with 4.
        /// </summary>
        public string MediaCountString
        {
            get
            {
                var queryableCount = CurrentFolder.Media.Count();
                // ReSharper disable once PossibleMultipleEnumeration
                var filteredCount = CurrentFolder.Media.Count(ContentsViewFilterFunction);
                if (queryableCount == filteredCount || filteredCount == -1)
                {
                    return queryableCount == 0
                        ? Properties.Resources.Empty
                        : queryableCount == 1
                            ? Properties.Resources.OneItem
                            : string.Format(CultureInfo.CurrentCulture, Properties.Resources.SomeItems, queryableCount);
                }

                return queryableCount == 1
                    ? string.Format(CultureInfo.CurrentCulture, Properties.Resources.OneItemSomeShown, filteredCount)
                    : string.Format(CultureInfo.CurrentCulture, Properties.Resources.SomeItemsSomeShown,
                        queryableCount, filteredCount);
            }
        }

        /// <summary>
        /// Used as the grid filter and by MediaCountString: folders always pass, media pass only if
        /// their type filter is enabled and, when offline, if they are available offline, and any
        /// other object is hidden.
        /// </summary>
        internal bool ContentsViewFilterFunction(object folderItem)
        {
            if (folderItem is FolderViewModel)
            {
                return true;
            }

            if (folderItem is MediumViewModel medium)
            {
                var isEnabled = MediaTypeFilters.FirstOrDefault(type => type.Type == medium.MediumType)?.IsEnabled ?? false;
                return isEnabled && (!IsOffline || medium.IsAvailableOffline);
            }
            
            return false;
        }

        /// <summary>
        /// Counts what the filtered search view shows, so filtered-out media are not included.
        /// </summary>
        public string SearchResultsCountString
        {
            get
            {
                var searchViewCount = SearchMediaView.Count;
                return searchViewCount == 0
                    ? Properties.Resources.Empty
                    : (searchViewCount == 1
                        ? Properties.Resources.OneItem
                        : string.Format(CultureInfo.CurrentCulture, Properties.Resources.SomeItems,
                            searchViewCount));
            }
        }

        #endregion

        #region Selection

        /// <summary>
        /// Tri-state checkbox value over the media visible in the active view: true when all are
        /// selected, null when some are, false when none are. An empty view yields true because All
        /// over no items is true.
        /// </summary>
        public bool? SelectAll
        {
            get
            {
                var selectableMedia = (IsSearching
                    ? SearchMediaView.OfType<MediumViewModel>().ToList()
                    : GridContentsView.OfType<MediumViewModel>().ToList());

                if (selectableMedia.All(medium => medium.IsSelected))
                {
                    return true;
                }

                if (selectableMedia.Any(medium => medium.IsSelected))
                {
                    return null;
                }

                return false;
            }
            set
            {
                // A null value, as from an indeterminate checkbox click, changes nothing;
                // otherwise every visible medium gets the new state and the SelectAllSet
                // notification tells listeners the change came from this setter.
                if (value != null)
                {
                    var selectableMedia = (IsSearching
                        ? SearchMediaView.OfType<MediumViewModel>()
                        : GridContentsView.OfType<MediumViewModel>());

                    foreach (var medium in selectableMedia)
                    {
                        medium.IsSelected = (bool)value;
                    }

                    NotifyPropertyChanged(nameof(SelectAll));
                    NotifyPropertyChanged(SelectAllSet);
                }
            }
        }

        public TeamMediaDiagnosticsHelper Diagnostics => diagnostics;

        /// <summary>
        /// Switching folders clears the current selection first; SelectedSubfolders is read while
        /// currentFolder still points to the old folder, so the old folder's subfolders are
        /// deselected.
        /// </summary>
        public FolderViewModel CurrentFolder
        {
            get => currentFolder;
            set
            {
                if (currentFolder != value)
                {
                    foreach (var medium in SelectedMedia)
                    {
                        medium.IsSelected = false;
                    }

                    foreach (var subfolder in SelectedSubfolders)
                    {
                        subfolder.IsSelected = false;
                    }
                    
                    // The old folder's subfolder view is cleared before the field moves to the new
                    // folder.
                    currentFolder.ClearSubfoldersView();

                    currentFolder = value;
                    currentFolder.IsExpanded = true;
                    currentFolder.IsSelectedInTreeView = true;
                    IsFolderPathOverflowOpen = false;

                    CurrentFolder.Subfolders.ForEach(subFolder => subFolder.NotifyFilterChanged());

                    CurrentFolder.ContentsView.Refresh();

                    NotifyPropertyChanged(nameof(CurrentFolder));
                    NotifyPropertyChanged(nameof(GridContentsView));
                    // Subscribing to the new folder's contents keeps the media and subfolder
                    // counts current while that folder is shown.
                    CurrentFolder.Contents.CollectionChanged += GridMediaView_CollectionChanged;
                    NotifyPropertyChanged(nameof(MediaCountString));
                    NotifyPropertyChanged(nameof(SubfoldersCountString));
                    NotifyPropertyChanged(nameof(SelectAll));
                    NotifyPropertyChanged(nameof(IsOkayEnabled));
                    NotifyPropertyChanged(nameof(IsDetailsVisible));
                }
            }
        }

        private void GridMediaView_CollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            NotifyPropertyChanged(nameof(MediaCountString));
            NotifyPropertyChanged(nameof(SubfoldersCountString));
        }

        /// <summary>
        /// Set to false on every folder change so the path overflow popup closes when the folder
        /// changes.
        /// </summary>
        public bool IsFolderPathOverflowOpen
        {
            get => isFolderPathOverflowOpen;
            set
            {
                isFolderPathOverflowOpen = value;
                NotifyPropertyChanged(nameof(IsFolderPathOverflowOpen));
            }
        }

        /// <summary>
        /// Entering or leaving search clears every selection, so no selection carries over between
        /// the search view and the grid; leaving search refreshes the grid, which may be out of
        /// date after filter changes made while searching.
        /// </summary>
        public bool IsSearching
        {
            get { return isSearching; }
            set
            {
                if (isSearching != value)
                {
                    isSearching = value;

                    SelectedMedia.ForEach(medium => medium.IsSelected = false);
                    SelectedSubfolders.ForEach(folder => folder.IsSelected = false);

                    if (!isSearching)
                    {
                        GridContentsView.Refresh();
                    }

                    NotifyPropertyChanged(nameof(IsSearching));
                    NotifyPropertyChanged(nameof(AreCreationTooltipsVisible));
                    NotifyPropertyChanged(nameof(IsDetailsVisible));
                }
            }
        }

        public bool AreCreationTooltipsVisible => !IsSearching && !IsOffline;

        /// <summary>
        /// Folder selection takes precedence over media. Example: one selected subfolder and three
        /// selected media gives SingleFolder; media are only counted when no subfolder is selected.
        /// </summary>
        public SelectionStates SelectionState
        {
            get
            {
                var selectedFoldersCount = CurrentFolder.Subfolders.Count(folder => folder.IsSelected);
                if (selectedFoldersCount == 1)
                {
                    return SelectionStates.SingleFolder;
                }

                if (selectedFoldersCount > 1)
                {
                    return SelectionStates.MultipleFolders;
                }

                var selectedMediaCount = SelectedMedia.Count();
                if (selectedMediaCount == 1)
                {
                    return SelectionStates.SingleMedium;
                }

                if (selectedMediaCount > 1)
                {
                    return SelectionStates.MultipleMedia;
                }

                return SelectionStates.Nothing;
            }
        }

        public bool IsLoading
        {
            get => isLoading;
            set
            {
                isLoading = value;
                NotifyPropertyChanged(nameof(IsLoading));
            }
        }

        /// <summary>
        /// Drawn from AllMedia, so selected media outside the current folder are counted too.
        /// </summary>
        public IEnumerable<MediumViewModel> SelectedMedia => AllMedia.Where(medium => medium.IsSelected);

        public string MediaSelectedString =>
            string.Format(CultureInfo.CurrentCulture, Properties.Resources.SomeItemsSelected,
                SelectedMedia.Count());

        public MediumViewModel SelectedMedium => SelectedMedia.FirstOrDefault();

        public IEnumerable<FolderViewModel> SelectedSubfolders =>
            CurrentFolder.Subfolders.Where(folder => folder.IsSelected);

        public string SubfoldersSelectedString =>
            string.Format(CultureInfo.CurrentCulture, Properties.Resources.SomeFoldersSelected,
                SelectedSubfolders.Count());

        public FolderViewModel SelectedSubfolder => SelectedSubfolders.FirstOrDefault();

        public string OkButtonText =>
            IsInsertionContext
                ? Zaldaren.Resources.Properties.Resources.Insert.ToUpper(CultureInfo.CurrentCulture)
                : Zaldaren.Wpf.Properties.Resources.OK.ToUpper(CultureInfo.CurrentCulture);

        /// <summary>
        /// In an insertion context the OK button needs at least one selected medium, all
        /// insertable, and when offline all available offline; in the Manage context it is always
        /// enabled.
        /// </summary>
        public bool IsOkayEnabled
        {
            get
            {
                if (IsInsertionContext)
                {
                    return SelectedMedia.Any() && (!IsOffline
                        ? SelectedMedia.All(medium => medium.CanInsert)
                        : SelectedMedia.All(medium => medium.IsAvailableOffline && medium.CanInsert));
                }

                return true;
            }
        }

        public Visibility CancelVisibility =>
            IsInsertionContext
                ? Visibility.Visible
                : Visibility.Collapsed;

        /// <summary>
        /// Every context other than Manage is treated as inserting media into the caller.
        /// </summary>
        public bool IsInsertionContext => browserContext != TeamMediaBrowserDialogContexts.Manage;

        #endregion

        #region Commands

        /// <summary>
        /// Refreshes are passed through the shared debouncer so that many folders finishing close
        /// together cause fewer refreshes, and Dispatcher.Invoke runs the refresh on the view
        /// model's dispatcher thread whichever thread the debounced callback fires on. While
        /// searching the search view is refreshed whatever folder reported; otherwise only a report
        /// from the current folder causes work.
        /// </summary>
        public void NotifyFolderReady(FolderViewModel folderViewModel)
        {
            if (IsSearching)
            {
                throttler.Debounce(()=>Dispatcher.Invoke(() => SearchMediaView.Refresh()));
                return;
            }
            
            if (folderViewModel == CurrentFolder)
            {
                throttler.Debounce(()=> Dispatcher.Invoke(() =>
                {
                    NotifyFolderCollectionChanged();
                    GridContentsView.Refresh();
                })); 
            }
        }

        public event EventHandler<MediumViewModel> MediumCreated;

        public void NotifyMediumCreated(MediumViewModel mediumViewModel)
        {
            MediumCreated?.Invoke(this, mediumViewModel);
        }

        /// <summary>
        /// Moves items into the Deleted tree locally, then archives them on the server in parallel.
        /// Items whose upload can be canceled skip the server call and count as successes. On any
        /// failure the failed items go back under the first item's original parent and a Failure is
        /// returned; on success the Deleted tree is tidied by MaintainDeletedHierarchy.
        /// </summary>
        internal async Task<Result<bool>> ArchiveAsync( List<IFolderContentItem> items)
        {
            if (items.Count == 0)
            {
                return Result<bool>.Success(false);
            }

            var firstParentFolder = items[0].ParentFolder;
            var deletedFolder = rootFolders[FolderType.Deleted];
            
            foreach (var item in items)
            {
                // Deleting the open folder would leave the grid showing a folder that has left its
                // place, so the view first moves up to its parent.
                if (CurrentFolder == item)
                {
                    CurrentFolder = item.ParentFolder;
                }

                // A folder goes under its own parent's entry when that parent is already in the
                // Deleted tree, otherwise under the Deleted root; media always go to the Deleted
                // root.
                item.ParentFolder = item switch
                {
                    FolderViewModel folder => FindFolder(folder.Folder?.ParentFolderId, model => model.FolderType == FolderType.Deleted) ?? deletedFolder,
                    MediumViewModel => deletedFolder,
                    _ => throw new ArgumentOutOfRangeException(nameof(item))
                };
            }

            // Selection is cleared before the server calls so archived items do not stay in
            // SelectedMedia or SelectedSubfolders.
            foreach (var item in items)
            {
                item.IsSelected = false;
            }

            var results = await Task.WhenAll(items.Select(item =>
            {
                return item.CancelUpload()
                    ? Task.FromResult(Result<IFolderContentItem>.Success(item))
                    : item.ArchiveAsync().AwaitResult(item, item);
            })).ConfigureAwait(true);

            var exceptions = new List<Exception>();

            foreach (var (failedItem, exception) in results)
            {
                if (exception is { })
                {
                    if (failedItem is { })
                    {
                        failedItem.ParentFolder = firstParentFolder;
                    }

                    exceptions.Add(exception);
                }
            }

            if (exceptions.Any())
            {
                return Result<bool>.Failure(false, new AggregateException(@$"[[Failed to delete {exceptions.Count} object(s). Are you connected to the internet?]]", exceptions));

            } 
            
            MaintainDeletedHierarchy();

            // The value is true unless every item was an upload that was canceled rather than
            // archived.
            return Result<bool>.Success(!results.Select(result => result.Ok).All(result => result.IsUploadCanceled));
        }

        /// <summary>
        /// Rearranges the Deleted tree after an archive. ToArray snapshots are taken because
        /// reassigning ParentFolder changes the collections being walked.
        /// </summary>
        private void MaintainDeletedHierarchy()
        {
            var deletedRoot = rootFolders[FolderType.Deleted];
            foreach (var deletedHierarchyFolder in deletedRoot.Subfolders.Traverse(model => model.Subfolders).ToArray())
            {
                // Deleted folders not owned by the current user are detached from the tree
                // entirely.
                if (!deletedHierarchyFolder.IsOwnedByCurrentUser)
                {
                    deletedHierarchyFolder.ParentFolder = null;
                    continue;
                }
                // An owned folder whose tree parent differs from its recorded ParentFolderId is
                // moved under that parent when that parent is in the Deleted tree, and media in it
                // that the user does not own are detached.
                if (deletedHierarchyFolder.ParentFolder.Folder.Id != deletedHierarchyFolder.Folder.ParentFolderId)
                {
                    var newParentFolder = FindFolder(deletedHierarchyFolder.Folder.ParentFolderId, model => model.FolderType == deletedRoot.FolderType);
                    if (newParentFolder is { })
                    {
                        deletedHierarchyFolder.ParentFolder = newParentFolder;
                    }
                    
                    deletedHierarchyFolder.Media
                        .Where(medium => !medium.IsOwnedByCurrentUser)
                        .ToArray()
                        .ForEach(medium => medium.ParentFolder = null);
                }
                
            }

            // Media directly under the Deleted root are detached when not owned, or moved under
            // their recorded folder when that folder is in the Deleted tree; otherwise they stay
            // at the root.
            foreach (var medium in deletedRoot.Media.ToArray())
            {
                if (!medium.IsOwnedByCurrentUser)
                {
                    medium.ParentFolder = null;
                    continue;
                }

                var newParentFolder = FindFolder(medium.FolderId, model => model.FolderType == deletedRoot.FolderType);
                if (newParentFolder is { })
                {
                    medium.ParentFolder = newParentFolder;
                }
            }
        }

        /// <summary>
        /// An empty list returns Success(false) without asking; otherwise the user confirms the
        /// permanent deletion, and a cancel also returns Success(false).
        /// </summary>
        internal Task<Result<bool>> DeleteAsync(List<IFolderContentItem> items)
        {
            return items.Count == 0
                ? Task.FromResult(Result<bool>.Success(false))
                : (UserInteractions.ShouldCancelPermanentDeletion(items)
                    ? Task.FromResult(Result<bool>.Success(false))
                    : DeleteItemsAsync(items));
        }

        /// <summary>
        /// Same flow as DeleteAsync but with the confirmation for emptying the deleted items.
        /// </summary>
        internal Task<Result<bool>> EmptyDeletedItemsAsync(List<IFolderContentItem> items)
        {
            return items.Count == 0
                ? Task.FromResult(Result<bool>.Success(false))
                : (UserInteractions.ShouldCancelEmpty(items)
                    ? Task.FromResult(Result<bool>.Success(false))
                    : DeleteItemsAsync(items));
        }

        internal MediaUploadProgressViewModel GetOrCreateUploadProgress()
        {
            return mediaUploadProgressFactory.GetOrCreateUploadProgress();
        }

        /// <summary>
        /// Requires a non-empty list because items[0] is read. Items are detached from the tree
        /// before the parallel server deletes, and any that fail are put back under the first
        /// item's original parent.
        /// </summary>
        private async Task<Result<bool>> DeleteItemsAsync(List<IFolderContentItem> items)
        {
            var firstParent = items[0].ParentFolder;
            foreach (var item in items)
            {
                if (CurrentFolder == item)
                {
                    CurrentFolder = item.ParentFolder;
                }

                item.ParentFolder = null;
            }

            var results = await Task.WhenAll(items.Select(item => item.DeleteAsync().AwaitResult(item, item)))
                .ConfigureAwait(true);
            var exceptions = ProcessResults(results, failedItem => failedItem.ParentFolder = firstParent);

            return exceptions.Count == 0
                ? Result<bool>.Success(true)
                : Result<bool>.Failure(false,
                    new AggregateException(
                        @$"[[Failed to permanently delete {exceptions.Count} object(s). Are you connected to the internet?]]",
                        exceptions));
        }

        /// <summary>
        /// An empty list returns Success(true), unlike the other operations, which return false for
        /// an empty list.
        /// </summary>
        internal async Task<Result<bool>> RestoreAsync(List<IFolderContentItem> items)
        {
            if (items.Count == 0)
            {
                return Result<bool>.Success(true);
            }

            var privateFolder = rootFolders[FolderType.Private];
            foreach (var item in items)
            {
                // A folder goes back to its recorded parent when that parent exists outside the
                // Deleted tree, otherwise to the Private root; media always go to the Private
                // root.
                item.ParentFolder = item switch
                {
                    FolderViewModel folder => FindFolder(folder.Folder?.ParentFolderId,
                            model => model.FolderType != FolderType.Deleted) ??
                        privateFolder,
                    MediumViewModel => privateFolder,
                    _ => throw new ArgumentOutOfRangeException(nameof(item))
                };
            }

            var results = await Task.WhenAll(items.Select(item => item.RestoreAsync().AwaitResult(item, item)))
                .ConfigureAwait(true);
            // Failed restores are returned to the Deleted root, not to their previous place in the
            // Deleted tree.
            var exceptions = ProcessResults(results,
                failedItem => failedItem.ParentFolder = rootFolders[FolderType.Deleted]);

            return exceptions.Count == 0
                ? Result<bool>.Success(true)
                : Result<bool>.Failure(false,
                    new AggregateException(
                        @$"[[Failed to restore {exceptions.Count} object(s). Are you connected to the internet?]]",
                        exceptions));
        }

        /// <summary>
        /// The first item decides the prompts: moving a folder to the Shared root asks for new
        /// permissions, and moving shared items to another shared folder or into a private folder
        /// asks the user to confirm. A null permission set or a cancel ends the move with
        /// Success(false) before anything changes.
        /// </summary>
        internal async Task<Result<bool>> MoveAsync(FolderViewModel destinationFolder, params IFolderContentItem[] movingItems)
        {
            if (movingItems.Length == 0)
            {
                return Result<bool>.Success(false);
            }

            var first = movingItems[0];
            FolderPermission[] permissions = null;

            var movingFolder = first as FolderViewModel;
            if (destinationFolder.IsShared)

            {
                if (destinationFolder.IsRoot && movingFolder is not null)
                {
                    permissions = UserInteractions.GetNewPermissions(movingFolder.Name, movingFolder.OwnerUser);
                    if (permissions == null)
                    {
                        return Result<bool>.Success(false);
                    }
                }
                else if (first.IsShared && UserInteractions.ShouldCancelMoveSharedToShared(movingItems))
                {
                    return Result<bool>.Success(false);
                }
            }
            else if (destinationFolder.IsPrivate && first.IsShared && UserInteractions.ShouldCancelMoveSharedToPrivate(movingItems))
            {
                return Result<bool>.Success(false);
            }

            // this case is a little tricky because the server will only accept a folder move if the descendants are new too
            // but it's not always possible to know what permissions they will have
            if (movingFolder is not null && movingFolder.IsShared && destinationFolder.IsPrivate)
            {
                // keep this around just in case we need to revert to the original order
                var oldParentLookups = movingItems.OfType<FolderViewModel>().Select(moving => new ValueTuple<FolderViewModel, List<ValueTuple<FolderViewModel, FolderViewModel>>>(moving, CreateLookupByDescendants(moving, destinationFolder))).ToDictionary(pair => pair.Item1, pair => pair.Item2);

                // Here the tree was already rewired by CreateLookupByDescendants, so on failure
                // each failed folder's recorded pairs restore the old parents; the cast assumes a
                // failed item in this branch is a folder.
                var results = await Task.WhenAll(movingItems.Select(item => Move(item, destinationFolder, permissions)))
                    .ConfigureAwait(true);
                var exceptions = ProcessResults(results, failedItem =>
                {
                    foreach (var (folder, oldParent) in oldParentLookups[(FolderViewModel)failedItem])
                    {
                        folder.ParentFolder = oldParent;
                    }
                });

                return exceptions.Count == 0
                    ? Result<bool>.Success(true)
                    : Result<bool>.Failure(false,
                        new AggregateException(
                            @$"[[Failed to move {exceptions.Count} object(s). Are you connected to the internet?]]",
                            exceptions));
            }

            // In the general case all items are reparented to the destination first and any failed
            // item goes back to the first item's original parent.
            var oldParent = first.ParentFolder;
            foreach (var item in movingItems)
            {
                item.ParentFolder = destinationFolder;
            }

            var otherResults = await Task.WhenAll(movingItems.Select(item => Move(item, destinationFolder, permissions)))
                .ConfigureAwait(true);
            var otherExceptions = ProcessResults(otherResults, failedItem => failedItem.ParentFolder = oldParent);

            return otherExceptions.Count == 0
                ? Result<bool>.Success(true)
                : Result<bool>.Failure(false,
                    new AggregateException(
                        @$"[[Failed to move {otherExceptions.Count} object(s). Are you connected to the internet?]]",
                        otherExceptions));
        }

        

        /// <summary>
        /// Splits each result into its item and exception, calls failureHandler for every failed
        /// item that is not null, and returns all exceptions so callers can build one
        /// AggregateException.
        /// </summary>
        private List<Exception> ProcessResults(Result<IFolderContentItem>[] results, Action<IFolderContentItem> failureHandler)
        {
            var exceptions = new List<Exception>();
            foreach (var (failedItem, exception) in results)
            {
                if (exception is { })
                {
                    if (failedItem is { })
                    {
                        failureHandler.Invoke(failedItem);
                    }

                    exceptions.Add(exception);
                }
            }

            return exceptions;
        }

        /// <summary>
        /// Returns null for a null or empty id, an id not in the tree, or a folder that fails
        /// matchFunc; only a found folder that passes matchFunc is returned.
        /// </summary>
        private FolderViewModel FindFolder(string folderId, Func<FolderViewModel, bool> matchFunc)
        {
            if (string.IsNullOrEmpty(folderId))
            {
                return null;
            }

            var found = TryGetFolderById(folderId, out var folderViewModel);
            if (!found)
            {
                return null;
            }

            if (folderViewModel == null || !matchFunc.Invoke(folderViewModel))
            {
                return null;
            }

            return folderViewModel;
        }

        /// <summary>
        /// Static, so every browser instance shares one debouncer and its pending work.
        /// </summary>
        private static readonly DebounceDispatcher throttler = new(500);
        internal ITeamMedia TeamMedia { get; }
        internal ITeam Team { get; }
        public IUserInteractions UserInteractions { get; }
        public IToastNotifications ToastNotifications { get; }

        /// <summary>
        /// Wraps MoveTo so a failure carries the item with its exception for ProcessResults.
        /// </summary>
        private static Task<Result<IFolderContentItem>> Move(IFolderContentItem item, FolderViewModel destination,
            FolderPermission[] permissions)
        {
            return item.MoveTo(destination, permissions)
                .AwaitResult(item, item);
        }

        /// <summary>
        /// Prepares a shared folder for a move into a private folder and returns each changed
        /// folder with its previous parent so the caller can undo. The moving folder goes under the
        /// destination; each descendant whose Role is not Owner is detached, and its direct
        /// subfolders move to the first ancestor from Parents() that is a root or has the Owner
        /// role. Example: for A (Owner) containing B (not Owner) containing C, B is detached and C
        /// is hung under A, with both old parents recorded.
        /// </summary>
        private static List<(FolderViewModel movedFolder, FolderViewModel oldParentFolder)>
            CreateLookupByDescendants(FolderViewModel movingFolder, FolderViewModel destinationFolder)
        {
            var lookups = new List<(FolderViewModel folder, FolderViewModel oldParentFolder)>
                {(movingFolder, movingFolder.ParentFolder)};
            movingFolder.ParentFolder = destinationFolder;

            // ToList takes the descendants before any reparenting, so the loop does not walk a
            // tree it is changing.
            var descendants = movingFolder.Descendants()
                .ToList().Where(descendant => descendant.Folder.Role != PrincipalRole.Owner);
            foreach (FolderViewModel descendant in descendants)
            {
                // The target ancestor is chosen before the descendant is detached, while Parents()
                // can still reach its ancestors.
                var possibleParent =
                    descendant.Parents().FirstOrDefault(possibleParent => possibleParent.IsRoot ||
                                                                          possibleParent.Folder.Role ==
                                                                          PrincipalRole.Owner);

                lookups.Add((descendant, descendant.ParentFolder));
                descendant.ParentFolder = null;

                foreach (FolderViewModel sub in descendant.Subfolders.ToList())
                {
                    lookups.Add((sub, sub.ParentFolder));
                    sub.ParentFolder = possibleParent;
                }
            }

            return lookups;
        }

        #endregion

        #region Search

        /// <summary>
        /// Trims the text and turns search mode on exactly when something other than whitespace
        /// remains. IsSearching is set before SelectAll so the deselection acts on the search view,
        /// and the view is refreshed with the new trimmed text.
        /// </summary>
        public string SearchString
        {
            get { return searchString; }
            set
            {
                if (searchString != value)
                {
                    searchString = value;
                    trimmedSearchString = searchString.Trim();
                    IsSearching = !string.IsNullOrWhiteSpace(trimmedSearchString);
                    if (IsSearching)
                    {
                        SelectAll = false;
                        SearchMediaView.Refresh();
                    }

                    NotifyPropertyChanged(nameof(SearchString));
                    NotifyPropertyChanged(nameof(TrimmedSearchString));
                }
            }
        }

        #endregion

        public string TrimmedSearchString => trimmedSearchString;

        #region Offline

        /// <summary>
        /// Set in LoadFoldersAsync; notifications go out only on a real change, covering every
        /// property derived from the state.
        /// </summary>
        private ConnectionStatus ConnectionState
        {
            get => connectionState;
            set
            {
                if (connectionState != value)
                {
                    connectionState = value;
                    NotifyPropertyChanged(nameof(IsOffline));
                    NotifyPropertyChanged(nameof(AreCreationTooltipsVisible));
                    NotifyPropertyChanged(nameof(IsServiceAvailable));
                    NotifyPropertyChanged(nameof(OfflineLabel));
                }
            }
        }

        /// <summary>
        /// Any status other than the three handled ones throws ArgumentOutOfRangeException.
        /// </summary>
        public string OfflineLabel => connectionState switch
        {
            ConnectionStatus.Connected => string.Empty,
            ConnectionStatus.NoInternetConnection => Properties.Resources.TeamMediaNoInternetConnectionMarquee,
            ConnectionStatus.NoServiceConnection => Properties.Resources.TeamMediaNoServiceMarquee,
            _ => throw new ArgumentOutOfRangeException()
        };

        /// <summary>
        /// Any status but Connected counts as offline, while only NoServiceConnection makes the
        /// service unavailable, so a missing internet connection still reports the service as
        /// available.
        /// </summary>
        public bool IsOffline => ConnectionState != ConnectionStatus.Connected;
        public bool IsServiceAvailable => ConnectionState != ConnectionStatus.NoServiceConnection;

        internal System.Windows.Threading.Dispatcher Dispatcher { get; }

        #endregion

        /// <summary>
        /// The details pane shows while searching, or when the current folder holds anything.
        /// </summary>
        public bool IsDetailsVisible => IsSearching || CurrentFolder.HasAnything;

        /// <summary>
        /// Source of the search view and of SelectedMedia.
        /// </summary>
        public ObservableCollection<MediumViewModel> AllMedia { get; } = new();

        /// <summary>
        /// Holds the top-level roots added by LoadFoldersAsync, two for individual subscriptions
        /// and three otherwise; tree searches start here.
        /// </summary>
        public ObservableCollection<FolderViewModel> Directories { get; set; } = new();
        
        public TempFilePool TempFiles { get; } = new();

        /// <summary>
        /// Disposes only the temporary file pool.
        /// </summary>
        public void Dispose()
        {
            TempFiles.Dispose();
        }

        private readonly TeamMediaBrowserDialogContexts browserContext;

        private readonly IFileInfoFactory fileInfoFactory;
        private readonly TeamMediaDiagnosticsHelper diagnostics;
        private readonly MediaUploadProgressFactory mediaUploadProgressFactory;
        private string searchString = string.Empty;
        private string trimmedSearchString = string.Empty;
        private bool isSearching;
        private ConnectionStatus connectionState = ConnectionStatus.Connected;
        private FolderViewModel currentFolder;
        private bool isFolderPathOverflowOpen;
        private bool isLoading;
        private ListCollectionView searchMediaView;
        /// <summary>
        /// Filled by LoadFoldersAsync and keyed by folder type; reading a type before the load has
        /// finished, or one the server did not return, throws KeyNotFoundException.
        /// </summary>
        internal readonly Dictionary<FolderType, FolderViewModel> rootFolders = new();

        /// <summary>
        /// Raised as a property name after the SelectAll setter applies a value, so listeners can
        /// tell a bulk selection apart from ordinary SelectAll changes.
        /// </summary>
        public const string SelectAllSet = nameof(SelectAllSet);

        /// <summary>
        /// Shared by the grid and search views; assigning a new comparer does not move the
        /// PropertyChanged handler attached in the constructor.
        /// </summary>
        public IFolderContentItemComparer FolderContentItemComparer { get; set; } = new IFolderContentItemComparer();

        internal Task Initialization { get; }
    }
}
