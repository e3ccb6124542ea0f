/*
 * Hosts a WPF dialog for browsing team media: it builds a TeamMediaBrowserViewModel as its data
 * context and routes the static UI commands through a CommandRouter to per-dialog handler objects.
 * Browse shows the dialog modally and turns the selected media into BrowseResult records. Archive,
 * delete, empty, restore, move and permission operations wrap view model calls with error and info
 * toasts. XAML event handlers keep list selection, context menu visibility, drag feedback and
 * keyboard focus consistent. The mediaToFocus set is filled by the view model's MediumCreated
 * event and drained by MoveFocusWhenSelected. When the window closes, the last folder, sort mode
 * and media type filters are written to environment settings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Zaldaren.Collections.ObjectModel;
using Zaldaren.Configuration;
using Zaldaren.Doubles.IO;
using ElbeLia.Properties;
using ElbeLia.Subscription;
using ElbeLia.TeamMedia.BrowserCommands;
using Zaldaren.Windows.Forms;
using Zaldaren.Wpf;
using Zaldaren.Wpf.Controls;
using Zaldaren.Wpf.View;
using Autofac;
using Microsoft.VisualStudio.Threading;
using static Zaldaren.Windows.Forms.Instances;
using Task = System.Threading.Tasks.Task;
using ICommand = System.Windows.Input.ICommand;

namespace ElbeLia.TeamMedia
{
    public sealed partial class TeamMediaBrowserDialog : DialogWindow, IDisposable
    {
        /// <summary>
        /// Created in the constructor and bound as DataContext; Dispose passes its disposal on to
        /// it.
        /// </summary>
        internal TeamMediaBrowserViewModel BrowserViewModel { get; }
        /// <summary>
        /// Starts the asset path downloads in Browse as joinable tasks and is handed to the export
        /// command.
        /// </summary>
        private readonly JoinableTaskFactory joinableTaskFactory;
        private const bool DragAndDropEnabled = false;
        /// <summary>
        /// Drag data format keys; the payload stored under each is an id string that
        /// DoWorkIfItemCanDrop resolves through TryGetFolderById or TryGetMediumById.
        /// </summary>
        private const string DraggingFolderFormatString = "draggingFolder";
        private const string DraggingMediumFormatString = "draggingMedium";

        /// <summary>
        /// The command fields are static, so every dialog instance shares them; each instance pairs
        /// them with its own handler objects in the constructor through the RoutedCommand property.
        /// </summary>
        public static readonly TeamMediaUICommand NewFolderCommand = new()
            { Text = Properties.Resources.NewFolderCommandText };

        public static readonly TeamMediaUICommand NewMediumCommand =
            new() { Text = Properties.Resources.AddMedia };

        /// <summary>
        /// Archive, Delete, Restore and Move use the bulk command type because they act on a list
        /// of selected items.
        /// </summary>
        public static readonly TeamMediaBulkUICommand ArchiveCommand =
            new() { Text = Properties.Resources.Delete };

        public static readonly TeamMediaBulkUICommand DeleteCommand =
            new() { Text = Properties.Resources.DeleteForeverCommandText };

        public static readonly TeamMediaBulkUICommand RestoreCommand = new() { Text = Properties.Resources.Restore };
        public static readonly TeamMediaUICommand EmptyCommand = new() { Text = Properties.Resources.Empty };
        public static readonly TeamMediaUICommand RenameCommand = new() { Text = Properties.Resources.Rename };
        public static readonly TeamMediaBulkUICommand MoveCommand = new() { Text = Properties.Resources.MoveCommandText };
        public static readonly TeamMediaUICommand ShareSettingsCommand = new() { Text = Properties.Resources.ShareSettingsCommandText };
        public static readonly TeamMediaUICommand CopyCommand = new() { Text = "Copy (DEBUG ONLY)" };
        public static readonly TeamMediaUICommand ExportMediaCommand = new() { Text = Properties.Resources.ExportMenuItem };
        /// <summary>
        /// EnterFolderCommand and SubmitResultCommand are plain routed commands; SubmitResult is
        /// handled by SubmitResultCommandCanExecute and SubmitResultCommandExecuted below, not by
        /// the router.
        /// </summary>
        public static readonly RoutedCommand EnterFolderCommand = new();
        public static readonly RoutedCommand SubmitResultCommand = new();
        /// <summary>
        /// Has no router entry; DeleteOrArchiveCommandCanExecute and
        /// DeleteOrArchiveCommandExecutedAsync resolve it to DeleteCommand or ArchiveCommand.
        /// </summary>
        public static readonly TeamMediaUICommand DeleteOrArchiveCommand = new() { Text = Properties.Resources.Delete };

        /// <summary>
        /// Shared list of folder commands; NewMediumCommand, CopyCommand and ExportMediaCommand are
        /// not part of it.
        /// </summary>
        public static readonly ObservableCollection<TeamMediaUICommand> FolderMenuCommands =
            new()
            {
                NewFolderCommand,
                RenameCommand,
                ShareSettingsCommand,
                MoveCommand,
                RestoreCommand,
                ArchiveCommand,
                DeleteCommand,
                EmptyCommand
            };

        private readonly TeamMediaDiagnosticsHelper diagnostics;
        private readonly ITeamMedia teamMedia;
        private readonly ITeam team;
        private readonly CommandRouter commandRouter;

        /// <summary>
        /// Media created while the dialog is open that still need keyboard focus; MediumCreated
        /// adds to it and MoveFocusWhenSelected removes each entry once it has been focused.
        /// </summary>
        private readonly HashSet<MediumViewModel> mediaToFocus = [];

        public TeamMediaBrowserDialog(
            ITeamMedia teamMedia,
            ITeam team,
            TeamMediaBrowserDialogContexts browserContext,
            JoinableTaskFactory joinableTaskFactory)
        {
            this.joinableTaskFactory = joinableTaskFactory;
            // The wait cursor stays up for the whole construction, including InitializeComponent,
            // and is restored when the using block ends.
            using (new WaitCursor())
            {
                this.teamMedia = teamMedia;
                this.team = team;
                diagnostics = new TeamMediaDiagnosticsHelper();
                // The view model gets this window as owner for user interactions and toasts, plus
                // the window's Dispatcher for UI-thread work.
                BrowserViewModel = new TeamMediaBrowserViewModel(teamMedia,
                    team,
                    browserContext,
                    new UserInteractions(team, this),
                    new ToastNotificationsViewModel(this, diagnostics, Dispatcher),
                    new FileInfoFactory(),
                    diagnostics,
                    Dispatcher);
                diagnostics.LogEnter();

                // Each handler object is tied to its static command through RoutedCommand;
                // RouteCommandCanExecute and RouteCommandExecutedAsync pass the routed events to
                // the router, which picks the matching handler. EnterFolderCommand is qualified
                // because the static field of the same name would otherwise be found first.
                commandRouter = new CommandRouter(
                    new NewFolderCommand(this, BrowserViewModel, diagnostics) { RoutedCommand = NewFolderCommand },
                    new NewMediumCommand(this, BrowserViewModel, diagnostics) { RoutedCommand = NewMediumCommand },
                    new BrowserCommands.EnterFolderCommand(this, BrowserViewModel, diagnostics)
                        { RoutedCommand = EnterFolderCommand },
                    new ArchiveCommand(this, diagnostics, BrowserViewModel) { RoutedCommand = ArchiveCommand },
                    new DeleteCommand(this, BrowserViewModel, diagnostics) { RoutedCommand = DeleteCommand },
                    new RestoreCommand(this, BrowserViewModel, diagnostics) { RoutedCommand = RestoreCommand },
                    new EmptyCommand(this, BrowserViewModel, diagnostics) { RoutedCommand = EmptyCommand },
                    new RenameCommand(this, BrowserViewModel, diagnostics) { RoutedCommand = RenameCommand },
                    new MoveCommand(this, BrowserViewModel, diagnostics) { RoutedCommand = MoveCommand },
                    new ShareSettingsCommand(this, BrowserViewModel, diagnostics)
                        { RoutedCommand = ShareSettingsCommand },
                    new CopyCommand(this, BrowserViewModel, diagnostics) { RoutedCommand = CopyCommand },
                    new ExportMediaCommand(this, BrowserViewModel, diagnostics, joinableTaskFactory)
                        { RoutedCommand = ExportMediaCommand });

                // Assigned before InitializeComponent so the XAML bindings resolve against the
                // view model as soon as they are created.
                DataContext = BrowserViewModel;

                // The result of HashSet.Add is discarded; adding a medium that is already waiting
                // for focus changes nothing.
                BrowserViewModel.MediumCreated += (_, model) => _ = mediaToFocus.Add(model);

                InitializeComponent();
                diagnostics.LogExit();

                // Persists view state on close; a null or empty current folder id leaves the
                // previously saved directory untouched.
                Closed += delegate
                {
                    var folderId = BrowserViewModel.CurrentFolder.Folder?.Id;

                    if (!string.IsNullOrEmpty(folderId))
                    {
                        Zaldaren.Windows.Forms.Instances.EnvironmentSettings.TeamMediaLastDirectory = folderId;
                    }

                    // The comparer's compare mode enum is stored as its integer value.
                    Zaldaren.Windows.Forms.Instances.EnvironmentSettings.TeamMediaSortMode = (int)BrowserViewModel.FolderContentItemComparer.CompareMode;

                    // ToDictionary throws on duplicate filter types, and the indexers below throw
                    // KeyNotFoundException if no filter exists for Image, Vector or Video.
                    var filtersByType = BrowserViewModel.MediaTypeFilters
                        .ToDictionary(filter => filter.Type, filter => filter.IsEnabled);
                    Zaldaren.Windows.Forms.Instances.EnvironmentSettings.TeamMediaFilterImage = filtersByType[MediaType.Image];
                    Zaldaren.Windows.Forms.Instances.EnvironmentSettings.TeamMediaFilterVector = filtersByType[MediaType.Vector];
                    Zaldaren.Windows.Forms.Instances.EnvironmentSettings.TeamMediaFilterVideo = filtersByType[MediaType.Video];
                };

                // A change to IsSearching re-queries command CanExecute state. When SelectAllSet
                // is raised with SelectAll false, the list currently on screen is cleared: the
                // search list while searching, otherwise the folder contents list.
                BrowserViewModel.PropertyChanged += (sender, e) =>
                {
                    if (e.PropertyName == nameof(BrowserViewModel.IsSearching))
                    {
                        CommandManager.InvalidateRequerySuggested();
                    }

                    if (e.PropertyName == nameof(BrowserViewModel.SelectAllSet) &&
                        BrowserViewModel.SelectAll == false)
                    {
                        if (BrowserViewModel.IsSearching)
                        {
                            SearchListBox.UnselectAll();
                        }
                        else
                        {
                            ContentsListBox.UnselectAll();
                        }
                    }
                };
            }
        }

        /// <summary>
        /// Only the view model is disposed; the window itself is closed through its normal
        /// lifecycle.
        /// </summary>
        public void Dispose() => this.BrowserViewModel.Dispose();

        /// <summary>
        /// Only a true dialog result counts as acceptance; false or null returns false with an
        /// empty array. For each selected medium the asset path is started as a JoinableTask right
        /// away, so downloads run while the caller handles the results. A null AltText becomes an
        /// empty string.
        /// </summary>
        public bool Browse(nint parentWindow, out BrowseResult[] results)
        {
            if (ShowCenteredDialog(parentWindow) == true)
            {
                results = BrowserViewModel.SelectedMedia.Select(medium =>
                    new BrowseResult(joinableTaskFactory.RunAsync(medium.GetOrDownloadAssetPathAsync), medium.Title, medium.AltText ?? string.Empty,
                        medium.MediumType, medium.Id)).ToArray();
                return true;
            }

            results = Array.Empty<BrowseResult>();
            return false;
        }

        /// <summary>
        /// Path is a pending task because the asset may still have to be downloaded.
        /// </summary>
        public record BrowseResult(JoinableTask<string> Path, string Title, string AltText, MediaType MediaType, string MediumId);

        /// <summary>
        /// An error shows a generic error toast and returns false; a successful archive shows the
        /// info toast. ConfigureAwait(true) keeps the continuation on the UI thread, which the
        /// toast collection and the view model need.
        /// </summary>
        internal async Task<bool> ArchiveAsync(List<IFolderContentItem> items)
        {
            diagnostics.LogEnter();
            var result = await BrowserViewModel.ArchiveAsync(items).ConfigureAwait(true);
            if (result.HasError)
            {
                BrowserViewModel.ToastNotifications.AddError(Properties.Resources.TeamMediaGenericErrorMessage, result.Error!);
                return false;
            }

            if (result.Ok)
            {
                NotifyArchived(items);
            }

            return result.Ok;
        }

        /// <summary>
        /// Same flow as ArchiveAsync, but the success toast reports a permanent deletion.
        /// </summary>
        internal async Task<bool> DeleteAsync(List<IFolderContentItem> items)
        {
            diagnostics.LogEnter();
            var result = await BrowserViewModel.DeleteAsync(items).ConfigureAwait(true);
            if (result.HasError)
            {
                BrowserViewModel.ToastNotifications.AddError(Properties.Resources.TeamMediaGenericErrorMessage, result.Error!);
                return false;
            }

            if (result.Ok)
            {
                NotifyDeletedForever(items);
            }

            return result.Ok;
        }

        /// <summary>
        /// ToList copies the contents before emptying, so the list passed in and the count shown in
        /// the toast stay the same even if emptying changes Contents.
        /// </summary>
        internal async Task<bool> EmptyDeletedRootAsync(FolderViewModel deletedRoot)
        {
            diagnostics.LogEnter();
            var items = deletedRoot.Contents.ToList();
            var result = await BrowserViewModel.EmptyDeletedItemsAsync(items).ConfigureAwait(true);
            if (result.HasError)
            {
                BrowserViewModel.ToastNotifications.AddError(Properties.Resources.TeamMediaGenericErrorMessage, result.Error!);
                return false;
            }

            if (result.Ok)
            {
                // The emptied message uses the "items" plural text for both folder and file
                // batches.
                NotifyDeletedRootEmptied(items);
            }

            return result.Ok;
        }

        /// <summary>
        /// Same error and toast flow as ArchiveAsync, but no success value is returned to the
        /// caller.
        /// </summary>
        internal async Task RestoreAsync(List<IFolderContentItem> items)
        {
            diagnostics.LogEnter();
            var result = await BrowserViewModel.RestoreAsync(items).ConfigureAwait(true);
            if (result.HasError)
            {
                BrowserViewModel.ToastNotifications.AddError(Properties.Resources.TeamMediaGenericErrorMessage, result.Error!);
                return;
            }

            if (result.Ok)
            {
                NotifyRestored(items);
            }
        }

        /// <summary>
        /// A null folder from MoveFolderDialog means the user cancelled, so nothing moves. The
        /// named movingItems argument skips the suppressNotifications default of the private
        /// overload.
        /// </summary>
        internal async Task<bool> MoveAsync(params IFolderContentItem[] movingItems)
        {
            diagnostics.LogEnter();
            var destinationFolder = new MoveFolderDialog(this, BrowserViewModel, movingItems).ShowDialogForFolder(this);
            if (destinationFolder is null)
            {
                return false;
            }

            return await MoveAsync(destinationFolder, movingItems: movingItems).ConfigureAwait(true);
        }

        /// <summary>
        /// The current role is saved first so the catch block can restore it if fetching or
        /// updating permissions throws.
        /// </summary>
        internal async Task<bool> EditPermissionsAsync(FolderViewModel folder)
        {
            var oldSelfPerms = folder.Role!;
            try
            {
                var currentPermissions = await teamMedia.GetFolderPermissionsAsync(folder.Folder.Id).ConfigureAwait(true);
                // A null result means the editor was cancelled: nothing is sent and the method
                // still returns true.
                var newPermissions = PermissionsEditor.EditFolderPermissions(team, currentPermissions, folder.Name, this);
                if (newPermissions is not null)
                {
                    // Picks the current user's own entry and the first group entry; either may be
                    // missing.
                    var individualPermission =
                        newPermissions.Permissions.FirstOrDefault(permission => permission.PrincipalId == team.CurrentUser.UserId);
                    var groupPermission = newPermissions.Permissions.FirstOrDefault(permission => permission.PrincipalType == PrincipalType.Group);

                    // An owner's role is left as it is. Otherwise the local role is recomputed
                    // before the server update: with both entries it is EffectiveRole of the two,
                    // with one entry it is that entry's role, and with neither it stays unchanged.
                    if (oldSelfPerms != PrincipalRole.Owner)
                    {
                        if (individualPermission is not null && groupPermission is not null)
                        {
                            folder.Role = PrincipalRoleExtensions.EffectiveRole(
                                new PrincipalRole?[] { individualPermission.Role, groupPermission.Role });
                        }
                        else if (individualPermission is not null)
                        {
                            folder.Role = individualPermission.Role;
                        }
                        else if (groupPermission is not null)
                        {
                            folder.Role = groupPermission.Role;
                        }
                    }

                    // Runs after the local role change, so a failure here is undone by the catch
                    // block below.
                    await teamMedia.UpdateFolderPermissionsAsync(folder.Folder.Id, newPermissions).ConfigureAwait(true);
                    BrowserViewModel.ToastNotifications.AddInfo(Properties.Resources.ShareSettingsUpdated);
                }

                return true;
            }
            catch (Exception e)
            {
                // Rolls back the optimistic role change made above before reporting the error.
                folder.Role = oldSelfPerms;
                BrowserViewModel.ToastNotifications.AddError(Properties.Resources.TeamMediaGenericErrorMessage, e);
            }

            return false;
        }

        /// <summary>
        /// Read-only counterpart of EditPermissionsAsync: it fetches permissions and shows them,
        /// returning false only when an exception was turned into an error toast.
        /// </summary>
        internal async Task<bool> ViewPermissionsAsync(FolderViewModel folder)
        {
            try
            {
                var currentPermissions = await teamMedia.GetFolderPermissionsAsync(folder.Folder.Id).ConfigureAwait(true);
                PermissionsViewer.ViewFolderPermissions(team, currentPermissions, folder.Name, this);

                return true;
            }
            catch (Exception e)
            {
                BrowserViewModel.ToastNotifications.AddError(Properties.Resources.TeamMediaGenericErrorMessage, e);
            }

            return false;
        }

        #region Event Handlers

        private void RouteCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
            => commandRouter.RouteCanExecute(e);

        /// <summary>
        /// Declared async void to match the routed event handler signature; the continuation stays
        /// on the UI thread.
        /// </summary>
        private async void RouteCommandExecutedAsync(object sender, ExecutedRoutedEventArgs e)
            => await commandRouter.RouteExecutedAsync(e).ConfigureAwait(true);

        /// <summary>
        /// Only an error returns false. The info toast also needs Ok and no suppression.
        /// </summary>
        private async Task<bool> MoveAsync(
            FolderViewModel destinationFolder,
            bool suppressNotifications = false,
            params IFolderContentItem[] movingItems)
        {
            var moveResult = await BrowserViewModel.MoveAsync(destinationFolder, movingItems).ConfigureAwait(true);
            if (moveResult.HasError)
            {
                BrowserViewModel.ToastNotifications.AddError(Properties.Resources.TeamMediaGenericErrorMessage, moveResult.Error!);
                return false;
            }

            if (!suppressNotifications && moveResult.Ok)
            {
                NotifyMoved(movingItems);
            }

            return true;
        }

        private void ItemDragBegin(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// The destination is the sender's FolderViewModel data context (for example a tree node),
        /// or the current folder when the sender is a ListBox. A folder drop is rejected when the
        /// target is the folder itself or its current parent, when CanAcceptDrop refuses, or when
        /// the target lies inside the dragged folder. Example: dragging folder A onto its subfolder
        /// B fails because B.Parents() contains A. A medium drop is rejected on its own parent.
        /// Rejection returns default, which is null for the Task callers.
        /// </summary>
        private T? DoWorkIfItemCanDrop<T>(
            object sender,
            DragEventArgs e,
            Func<IFolderContentItem, FolderViewModel, T> workToDo)
        {
            var destinationFolder = (sender as FrameworkElement)?.DataContext as FolderViewModel ??
                                    (sender is ListBox ? BrowserViewModel.CurrentFolder : null);

            if (destinationFolder is null)
            {
                return default;
            }

            if (e.Data.GetData(DraggingFolderFormatString) is string folderId &&
                folderId != destinationFolder.Folder?.Id &&
                BrowserViewModel.TryGetFolderById(folderId, out var draggingFolder) &&
                !ReferenceEquals(destinationFolder, draggingFolder.ParentFolder) &&
                destinationFolder.CanAcceptDrop(draggingFolder) &&
                destinationFolder.Parents().All(parent => !ReferenceEquals(parent, draggingFolder)))
            {
                return workToDo(draggingFolder, destinationFolder);
            }

            if (e.Data.GetData(DraggingMediumFormatString) is string mediumId &&
                BrowserViewModel.TryGetMediumById(mediumId, out var draggingMedium) &&
                !ReferenceEquals(destinationFolder, draggingMedium.ParentFolder) &&
                destinationFolder.CanAcceptDrop(draggingMedium))
            {
                return workToDo(draggingMedium, destinationFolder);
            }

            return default;
        }

        private void ItemDragOver(object sender, DragEventArgs e)
        {
            // Resets to None first, so the Move effect is shown only when the callback runs for an
            // accepted drop.
            e.Effects = DragDropEffects.None;
            _ = DoWorkIfItemCanDrop(sender, e, (_, _) => e.Effects = DragDropEffects.Move);
            e.Handled = true;
        }

        private async void ItemDropAsync(object sender, DragEventArgs e)
        {
            // A non-null task means the drop was accepted. Handled is set before the await because
            // routing of the event continues as soon as the handler first yields.
            if (DoWorkIfItemCanDrop(sender, e, DropItemAsync) is { } work)
            {
                e.Handled = true;
                await work.ConfigureAwait(true);
            }
        }

        /// <summary>
        /// Only drops onto a folder of type Deleted do any work, as a permanent delete of the
        /// single dropped item; other targets get an already completed task.
        /// </summary>
        private Task DropItemAsync(IFolderContentItem movingItem, FolderViewModel targetFolder)
            => targetFolder.FolderType == FolderType.Deleted
                ? DeleteAsync(new List<IFolderContentItem> { movingItem })
                : Task.CompletedTask;

        private void HideContextMenuWithNoCommandsOnLoad(object sender, RoutedEventArgs e)
        {
            if (sender is not ContextMenu menu)
            {
                return;
            }

            // The menu is shown if any MenuItem's command can execute with its own parameter, or
            // if any item that is itself an ICommand can execute with the menu's DataContext; a
            // MenuItem without a command counts as not executable.
            if (menu.Items.OfType<MenuItem>().Any(item => item.Command?.CanExecute(item.CommandParameter) ?? false)
                || menu.Items.OfType<ICommand>().Any(item => item.CanExecute(menu.DataContext)))
            {
                menu.Visibility = Visibility.Visible;
            }
            else
            {
                menu.Visibility = Visibility.Collapsed;
            }
        }

        private void ListBoxSelectionFixer(object sender, MouseButtonEventArgs e)
        {
            // Acts on the right button release, so a right-click on an unselected item replaces
            // the selection before its context menu applies.
            if (e.RightButton != MouseButtonState.Released)
            {
                return;
            }

            // Clicks outside any ListBoxItem, or on an item that is already selected, keep the
            // current selection, so a right-click inside a multi-selection keeps all of it.
            if (VisualTreeHelperUtilities.FindVisualParent<ListBoxItem>(e.OriginalSource as DependencyObject) is not { } listBoxItem ||
                listBoxItem.IsSelected)
            {
                return;
            }

            (sender as ListBox)?.UnselectAll();
            listBoxItem.IsSelected = true;
        }

        /// <summary>
        /// The Notify helpers pass the single and plural resource texts for one operation to
        /// FormatToastMessage and show the result as an info toast.
        /// </summary>
        private void NotifyArchived(IReadOnlyCollection<IFolderContentItem> items)
            => BrowserViewModel.ToastNotifications.AddInfo(FormatToastMessage(items, Properties.Resources.FolderArchived,
                Properties.Resources.FileArchived, Properties.Resources.BulkFoldersArchived, Properties.Resources.BulkFilesArchived));

        private void NotifyRestored(IReadOnlyCollection<IFolderContentItem> items)
            => BrowserViewModel.ToastNotifications.AddInfo(FormatToastMessage(items, Properties.Resources.FolderRestored,
                Properties.Resources.FileRestored, Properties.Resources.BulkFoldersRestored, Properties.Resources.BulkFilesRestored));

        private void NotifyMoved(IReadOnlyList<IFolderContentItem> items)
            => BrowserViewModel.ToastNotifications.AddInfo(FormatToastMessage(items, Properties.Resources.FolderMoved,
                Properties.Resources.FileMoved, Properties.Resources.BulkFoldersMoved, Properties.Resources.BulkFilesMoved));

        private void NotifyDeletedForever(IReadOnlyCollection<IFolderContentItem> items)
            => BrowserViewModel.ToastNotifications.AddInfo(FormatToastMessage(items, Properties.Resources.FolderDeletedForever,
                Properties.Resources.FileDeletedForever, Properties.Resources.BulkFoldersDeletedForever, Properties.Resources.BulkFilesDeletedForever));

        private void NotifyDeletedRootEmptied(IReadOnlyCollection<IFolderContentItem> items)
            => BrowserViewModel.ToastNotifications.AddInfo(FormatToastMessage(items, Properties.Resources.FolderDeletedForever,
                Properties.Resources.FileDeletedForever, Properties.Resources.BulkItemsDeletedForever, Properties.Resources.BulkItemsDeletedForever));

        private void DeselectInEmptySpace(object sender, MouseButtonEventArgs e)
        {
            if (sender is not ListBox list)
            {
                return;
            }

            // Hit-tests the whole window at the mouse position. Landing on the ScrollViewer or the
            // WrapPanel means the click hit empty space between items rather than an item.
            var hitContainer = VisualTreeHelper.HitTest(this, e.GetPosition(this)).VisualHit;

            if (hitContainer is ScrollViewer or WrapPanel)
            {
                list.UnselectAll();
            }
        }

        /// <summary>
        /// The type of the first added item decides which kind is dropped from the selection.
        /// Example: with two media selected, adding a folder sets both media's IsSelected to false.
        /// Added and removed items then get IsSelected synced to match the list.
        /// </summary>
        private void MutuallyExclusiveSelectionMaintainer(object sender, SelectionChangedEventArgs e)
        {
            if (sender is ListBox list && e.AddedItems is {Count: > 0})
            {
                var firstAdd = e.AddedItems[0];
                if (firstAdd is FolderViewModel)
                {
                    // ToList takes a snapshot because clearing IsSelected can change SelectedItems
                    // while it is being enumerated.
                    list.SelectedItems.OfType<MediumViewModel>().ToList().ForEach(medium => medium.IsSelected = false);
                }

                if (firstAdd is MediumViewModel)
                {
                    list.SelectedItems.OfType<FolderViewModel>().ToList().ForEach(folder => folder.IsSelected = false);
                }

                foreach (var item in e.AddedItems.OfType<IFolderContentItem>())
                {
                    item.IsSelected = true;
                }
            }

            if (e.RemovedItems is not null)
            {
                foreach (var item in e.RemovedItems.OfType<IFolderContentItem>())
                {
                    item.IsSelected = false;
                }
            }
        }

        private void DeleteOrArchiveCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Enabled when either the permanent delete or the archive applies to the current
            // source.
            e.CanExecute = DeleteCommand.CanExecute(e.Parameter, e.Source as IInputElement) ||
                           ArchiveCommand.CanExecute(e.Parameter, e.Source as IInputElement);
        }

        private void DeleteOrArchiveCommandExecutedAsync(object sender, ExecutedRoutedEventArgs e)
        {
            // Delete takes priority; archive runs only when delete cannot execute.
            if (DeleteCommand.CanExecute(e.Parameter, e.Source as IInputElement))
            {
                DeleteCommand.Execute(e.Parameter, e.Source as IInputElement);
                return;
            }

            if (ArchiveCommand.CanExecute(e.Parameter, e.Source as IInputElement))
            {
                ArchiveCommand.Execute(e.Parameter, e.Source as IInputElement);
            }
        }

        /// <summary>
        /// With exactly one item, the single folder or file text is chosen by that item's type.
        /// Otherwise the plural text is chosen from the first item's type alone and formatted with
        /// the count. Example: three items whose first is a folder give messageMultipleFolders with
        /// {0} set to 3. An empty collection makes First throw, and any other item type throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private static string FormatToastMessage(
            IReadOnlyCollection<IFolderContentItem> items,
            string messageSingleFolder,
            string messageSingleFile,
            string messageMultipleFolders,
            string messageMultipleFiles)
            => items.Count == 1
                ? items.First() switch
                {
                    FolderViewModel => messageSingleFolder,
                    MediumViewModel => messageSingleFile,
                    _               => throw new ArgumentOutOfRangeException()
                }
                : items.First() switch
                {
                    FolderViewModel => string.Format(messageMultipleFolders, items.Count),
                    MediumViewModel => string.Format(messageMultipleFiles, items.Count),
                    _               => throw new ArgumentOutOfRangeException()
                };

        /// <summary>
        /// Given a list item that has just been selected, if it's embodying a
        /// medium that should have focus when it gets selected, focus it.
        /// </summary>
        private void MoveFocusWhenSelected(object sender, RoutedEventArgs e)
        {
            if (e.Source is ContentControl container
                && container.DataContext is MediumViewModel medium
                && this.mediaToFocus.Contains(medium))
            {
                // The entry is removed after focusing, so each new medium takes focus only the
                // first time it is selected.
                _ = Keyboard.Focus(container);
                _ = this.mediaToFocus.Remove(medium);
            }
        }

        private void SubmitResultCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Submitting is possible only in an insertion context and while the view model allows
            // OK.
            e.CanExecute = BrowserViewModel.IsInsertionContext && BrowserViewModel.IsOkayEnabled;
        }

        private void SubmitResultCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Setting DialogResult closes the modal window; Browse treats a true result as
            // acceptance and reads SelectedMedia.
            DialogResult = true;
        }

        /// <summary>
        /// Any mouse interaction with the folder tree leaves search mode by clearing the search
        /// text.
        /// </summary>
        private void StopSearchingOnTreeViewInteraction(object sender, MouseButtonEventArgs e)
            => BrowserViewModel.SearchString = string.Empty;

        private void SelectAllCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Select all picks only media, never folders: the media among the search results while
            // searching, otherwise the current folder's Media. SelectAll is set after the list
            // selection is applied.
            if (e.OriginalSource is ListBox listBox)
            {
                var filesToSelect = BrowserViewModel.IsSearching
                    ? BrowserViewModel.SearchMediaView.OfType<MediumViewModel>()
                    : BrowserViewModel.CurrentFolder.Media;
                listBox.SetSelectedItems(filesToSelect);
                BrowserViewModel.SelectAll = true;
                e.Handled = true;
            }
        }

        /// <summary>
        /// Resolves the in-product content service from the shared container and opens its help
        /// link for the offline capture and record dialog.
        /// </summary>
        private void OfflineLearnMoreClick(object sender, RoutedEventArgs e) =>
            ContainerFactoryBase.Container.Resolve<Zaldaren.IInProductContent>().OpenHelpLink(Zaldaren.InProductContentId.CaptureRecordOfflineDialog);

        #endregion

        public void ScrollToContentItems(IFolderContentItem newItem)
        {
            // UpdateLayout runs first so a newly added item already has its container generated
            // and ScrollIntoView can find it.
            this.ContentsListBox.UpdateLayout();
            this.ContentsListBox.ScrollIntoView(newItem);
        }
    }
}
