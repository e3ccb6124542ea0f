/*
 * Lets the user pick a destination folder for one or more folders or media items.
 * MoveFolderViewModel wraps each non-deleted root in a MoveFolderTargetViewModel, which in turn
 * wraps every subfolder, and exposes them through filtered, name-sorted collection views for the
 * tree. Each node decides from the shared movingItems array whether it is a legal target, why not,
 * and whether it starts expanded or selected. The dialog enables OK from the selected node, can
 * insert a newly created subfolder into the tree, and returns the chosen node's folder once
 * confirmed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Zaldaren.Collections.ObjectModel;
using ElbeLia.Properties;
using ElbeLia.TeamMedia.BrowserCommands;
using Zaldaren.Wpf.View;

namespace ElbeLia.TeamMedia
{

    public sealed partial class MoveFolderDialog : DialogWindow
    {
        public static readonly RoutedCommand NewFolderCommand = new RoutedCommand();

        private readonly NewFolderCommand newFolderCommand;
        private readonly IFolderContentItem[] movingItems;

        public MoveFolderDialog(TeamMediaBrowserDialog dialog, TeamMediaBrowserViewModel model, params IFolderContentItem[] movingItems)
        {
            this.movingItems = movingItems;
            // Root folders of type Deleted are never offered as targets.
            DataContext = new MoveFolderViewModel(model.rootFolders.Values.Where(folder => folder.FolderType != FolderType.Deleted), movingItems);
            newFolderCommand = new NewFolderCommand(dialog, model, model.Diagnostics);
            
            InitializeComponent();

            // OK starts disabled, and only SelectionChanged turns it on, from the CanMoveTo of the
            // selected node.
            OkButton.IsEnabled = false;
        }

        public FolderViewModel ShowDialogForFolder(Window owner)
        {
            // Yields null when the dialog is not confirmed or the selection is not a target node.
            return ShowCenteredDialog(owner) == true && Tree.SelectedItem is MoveFolderTargetViewModel target ? target.BaseFolder : null;
        }

        private void NewFolderCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // The command parameter is the node the new folder goes under, and only nodes whose
            // folder allows creation accept it.
            e.CanExecute = e.Parameter is MoveFolderTargetViewModel command && command.CanCreateSubfolder;
        }

        private async void NewFolderCommandExecutedAsync(object sender, ExecutedRoutedEventArgs e)
        {
            // CanCreateSubfolder is checked again here, so creation never runs for a node that
            // disallows it, whatever invoked the command.
            if(e.Parameter is MoveFolderTargetViewModel folder && folder.CanCreateSubfolder)
            {
                // ConfigureAwait(true) resumes on the UI thread, which the collection and
                // selection changes below need; a null result means nothing was created and the
                // tree is left as it is.
                var newFolder = await newFolderCommand.CreateFolderAsync(folder.BaseFolder, false)
                    .ConfigureAwait(true);

                if(newFolder != null)
                {
                    // The parent is expanded so the new child is visible. The child is built with
                    // the same movingItems, so its CanMoveTo and Tooltip follow the same rules,
                    // and the sorted view places it by name.
                    folder.IsExpanded = true;
                    var newFolderModel = new MoveFolderTargetViewModel(newFolder, movingItems);
                    folder.Subfolders.Add(newFolderModel);
                    newFolderModel.IsSelected = true;
                }
            }
        }

        private void SelectionChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Any other selection leaves the OK button and its tooltip unchanged.
            if (Tree.SelectedItem is MoveFolderTargetViewModel model)
            {
                OkButton.IsEnabled = model.CanMoveTo;
                OkButton.ToolTip = model.Tooltip;
            }
        }
    }

    /// <summary>
    /// One tree node per folder, paired with the items being moved; the constructor builds all
    /// children, so the whole folder tree is mirrored at once.
    /// </summary>
    public class MoveFolderTargetViewModel : NotifyPropertyChangedSource
    {
        private bool isSelected;
        private bool isExpanded;
        private readonly IFolderContentItem[] movingItems;

        internal ObservableCollection<MoveFolderTargetViewModel> Subfolders { get; }

        public string Name => BaseFolder.Name;

        /// <summary>
        /// A folder qualifies only if every moving item accepts it and none already sits directly
        /// in it; e.g. a medium whose ParentFolder is this folder makes it false even when
        /// CanMoveTo(BaseFolder) allows it.
        /// </summary>
        public bool CanMoveTo => movingItems.All(movingItem => movingItem.CanMoveTo(BaseFolder)) &&
                                 movingItems.All(movingItem => movingItem.ParentFolder != BaseFolder);

        /// <summary>
        /// Reduces to CanMoveTo or any descendant qualifying: a non-target folder with a grandchild
        /// that is a target yields true through the recursive Any.
        /// </summary>
        public bool CanMoveToSubtree =>
            !CanMoveTo && Subfolders.Any(sub => sub.CanMoveToSubtree) || CanMoveTo;

        public string NewFolderTooltip => BaseFolder.AddFolderTooltip;

        /// <summary>
        /// The checks run in order and look only at movingItems[0], so with mixed items the reason
        /// reflects the first one; null means no reason is needed.
        /// </summary>
        public string Tooltip
        {
            get
            {
                if (CanMoveTo)
                    return null;

                if (BaseFolder == movingItems[0].ParentFolder &&
                    movingItems[0] is MediumViewModel)
                    return Resources.MediumAlreadyInFolder;
                
                if (BaseFolder == movingItems[0].ParentFolder &&
                    movingItems[0] is FolderViewModel)
                    return Resources.FolderAlreadyExists;
                
                if (BaseFolder.IsRoot && BaseFolder.IsShared && movingItems[0] is MediumViewModel)
                    return Resources.CreateNewFolderToMoveHere;

                if (movingItems[0] is FolderViewModel &&
                    BaseFolder.IsDepthLimited)
                    return Resources.FolderDepthLimitMessage;
                
                // Fallback when none of the specific cases match.
                return Resources.NeedPermissionsToMoveHere;
            }
        }

        /// <summary>
        /// A folder that is itself being moved is filtered out, which hides its whole subtree too,
        /// so it cannot be picked as its own destination.
        /// </summary>
        public bool HideFromTree => movingItems.Any(movingItem=> movingItem==BaseFolder);

        public bool CanCreateSubfolder => BaseFolder.CanCreate;

        internal FolderViewModel BaseFolder { get; }

        public int FolderLevel => BaseFolder.FolderLevel;

        public bool IsSelected
        {
            get => isSelected;
            set
            {
                isSelected = value;
                NotifyPropertyChanged(nameof(IsSelected));
            }
        }

        public bool IsExpanded
        {
            get => isExpanded;
            set
            {
                isExpanded = value;
                NotifyPropertyChanged(nameof(IsExpanded));
            }
        }

        public string FolderIcon => BaseFolder.FolderIcon;

        public System.ComponentModel.ICollectionView SubfoldersView { get; }

        /// <summary>
        /// True when the first moving item's parent is this folder or lies below it; it opens the
        /// path down to where the item sits now.
        /// </summary>
        private bool IsMovingItemInSubtree => movingItems[0].ParentFolder == BaseFolder ||
                                              Subfolders.Any(sub => sub.IsMovingItemInSubtree);

        public MoveFolderTargetViewModel(FolderViewModel baseFolder, IFolderContentItem[] movingItems)
        {
            BaseFolder = baseFolder;
            this.movingItems = movingItems;
            // Children must exist before the two lines below, which read Subfolders through
            // CanMoveToSubtree and IsMovingItemInSubtree.
            Subfolders = new ObservableCollection<MoveFolderTargetViewModel>(baseFolder.Subfolders.Select(folder => new MoveFolderTargetViewModel(folder, movingItems)));
            SubfoldersView = GetFolderView(Subfolders);
            // && binds tighter than ||, so a node opens if it was expanded in the browser and
            // leads to a target, or whenever it leads to the item's current parent; e.g. a
            // collapsed ancestor of that parent still opens.
            IsExpanded = baseFolder.IsExpanded && CanMoveToSubtree || IsMovingItemInSubtree;
            // Preselects the first moving item's current folder.
            IsSelected = movingItems[0].ParentFolder == baseFolder;
        }

        internal static System.ComponentModel.ICollectionView GetFolderView(IEnumerable<MoveFolderTargetViewModel> collection)
        {
            // The casts below need a list-backed source, so that the default view is a
            // ListCollectionView with live shaping.
            var foldersView = System.Windows.Data.CollectionViewSource.GetDefaultView(collection);
            // Filtering on HideFromTree keeps folders that are being moved out of every level of
            // the tree.
            foldersView.Filter = candidate => candidate is MoveFolderTargetViewModel model && !model.HideFromTree;
            ((ListCollectionView)foldersView).CustomSort = MoveFolderTargetFolderNameComparer.Instance;
            ((ICollectionViewLiveShaping)foldersView).IsLiveSorting = true;
            ((ICollectionViewLiveShaping)foldersView).LiveSortingProperties.Add(nameof(Name));
            return foldersView;
        }

        private sealed class MoveFolderTargetFolderNameComparer : IComparer<MoveFolderTargetViewModel>, System.Collections.IComparer
        {
            internal static System.Collections.IComparer Instance { get; } = new MoveFolderTargetFolderNameComparer();

            public int Compare(MoveFolderTargetViewModel x, MoveFolderTargetViewModel y)
            {
                return string.Compare(x.Name, y.Name, StringComparison.CurrentCulture);
            }

            public int Compare(object x, object y)
            {
                if (x is MoveFolderTargetViewModel model1 && y is MoveFolderTargetViewModel model2)
                    return Compare(model1, model2);

                // Non-node items compare as equal and get no defined order.
                return 0;
            }
        }
    }

    public sealed class MoveFolderViewModel : NotifyPropertyChangedSource
    {
        public System.ComponentModel.ICollectionView RootDirectories { get; }
        public string Title { get; }

        public MoveFolderViewModel(IEnumerable<FolderViewModel> roots, IFolderContentItem[] movingItems)
        {
            // ToList gives GetFolderView an IList source, which its ListCollectionView cast relies
            // on.
            RootDirectories = MoveFolderTargetViewModel.GetFolderView(roots.Select(root=> new MoveFolderTargetViewModel(root, movingItems)).ToList());

            // A single item names itself in the title; for several, the type of the first item
            // picks the wording, and any other type throws.
            Title = movingItems.Length == 1
                ? string.Format(Resources.MoveItem, movingItems[0].Name)
                : (movingItems.First() switch
                  {
                      FolderViewModel => Resources.MoveFolders,
                      MediumViewModel => Resources.MoveFiles,
                      _ => throw new ArgumentOutOfRangeException()
                  });

        }
    }
}
