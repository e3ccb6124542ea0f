#nullable enable
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Data;
using Zaldaren;
using Zaldaren.Collections.ObjectModel;
using Zaldaren.Diagnostics;
using ElbeLia.Properties;
using ElbeLia.Subscription;
using Microsoft.Extensions.Logging;

namespace ElbeLia.TeamMedia;

/// <summary>
/// A folder of the team media library as the browser shows it: its subfolders and media (both in
/// <see cref="Contents"/>), its place in the tree, the rights the current user has in it, and the
/// server calls that rename, move, archive, restore and delete it.
/// </summary>
public sealed class FolderViewModel : NotifyPropertyChangedSource, IFolderContentItem
{
    /// <summary>Deepest level (the roots are level 0) that may still get subfolders.</summary>
    private const int MaxFolderLevel = 4;

    private readonly TeamMediaBrowserViewModel browserViewModel;
    private readonly ITeamMedia teamMedia;
    private readonly ITeam team;
    private readonly DateTime createdAt = DateTime.Now;
    private Folder folder;
    private FolderViewModel? parentFolder;
    private bool isSelected;
    private bool isExpanded;
    private bool isSelectedInTreeView;
    private bool isRenamingInGridView;
    private bool isRenamingInTreeView;
    private bool isRevertingName;
    private CollectionViewSource? contentsViewSource;

    /// <summary>A folder the service listed, with its media.</summary>
    public FolderViewModel(Folder folder, FolderViewModel? parentFolder, TeamMediaBrowserViewModel browserViewModel, MediaUploadProgressFactory? mediaUploadProgressFactory)
        : this(folder, browserViewModel)
    {
        FolderCreationTask = Task.FromResult(folder);
        foreach (var medium in folder.Media ?? Array.Empty<Medium>())
        {
            var uploadInProgress = mediaUploadProgressFactory?.FindUploadInProgress(medium);
            _ = uploadInProgress is null
                ? new MediumViewModel(medium, browserViewModel) { ParentFolder = this }
                : new MediumViewModel(medium, browserViewModel, uploadInProgress) { ParentFolder = this };
        }

        ParentFolder = parentFolder;
    }

    /// <summary>
    /// A folder being created on the service: shown at once under its parent, with the values it
    /// was asked for, until <see cref="FolderCreationTask"/> gives the folder the service made.
    /// </summary>
    public FolderViewModel(CreateFolderArgs args, FolderViewModel parentFolder, Task<Folder> folderCreationTask, TeamMediaBrowserViewModel browserViewModel)
        : this(new Folder
        {
            Id = args.Id?.ToString(),
            Name = args.Name,
            ParentFolderId = args.ParentFolderId,
            FolderType = parentFolder.FolderType,
            Role = PrincipalRole.Owner,
            OwnerUserId = browserViewModel.Team.CurrentUser?.UserId,
            CreatedAt = DateTime.Now,
            Media = Array.Empty<Medium>(),
        }, browserViewModel)
    {
        FolderCreationTask = folderCreationTask;
        ParentFolder = parentFolder;
    }

    private FolderViewModel(Folder folder, TeamMediaBrowserViewModel browserViewModel)
    {
        this.folder = folder;
        this.browserViewModel = browserViewModel;
        teamMedia = browserViewModel.TeamMedia;
        team = browserViewModel.Team;
        FolderCreationTask = Task.FromResult(folder);
        Contents.CollectionChanged += ContentsChanged;
    }

    public Task<Folder> FolderCreationTask { get; }

    public Folder Folder
    {
        get => folder;
        set
        {
            if (!ReferenceEquals(folder, value))
            {
                folder = value;
                NotifyPropertyChanged();
                NotifyPropertyChanged(nameof(Name));
                NotifyPropertyChanged(nameof(Role));
            }
        }
    }

    /// <summary>Subfolders and media, in the order they were added; the views sort them.</summary>
    public ObservableCollection<IFolderContentItem> Contents { get; } = new();

    /// <summary>A snapshot, so callers may move the subfolders while they walk them.</summary>
    public IEnumerable<FolderViewModel> Subfolders => Contents.OfType<FolderViewModel>().ToArray();

    public IEnumerable<MediumViewModel> Media => Contents.OfType<MediumViewModel>();

    public bool HasSubfolders => Contents.OfType<FolderViewModel>().Any();

    public bool HasMedia => Contents.OfType<MediumViewModel>().Any();

    public bool HasAnything => Contents.Count > 0;

    public FolderViewModelState State => HasAnything
        ? HasSubfolders ? FolderViewModelState.HasContents : FolderViewModelState.JustMedia
        : IsRoot && IsShared ? FolderViewModelState.EmptySharedRoot
        : IsRoot && IsDeleted ? FolderViewModelState.EmptyDeletedRoot
        : FolderViewModelState.EmptyFolder;

    /// <summary>The contents as the browser's grid shows them: sorted and filtered as the browser says.</summary>
    public ICollectionView ContentsView => (contentsViewSource ??= MediumViewModel.GetMediaView(
        Contents, browserViewModel.FolderContentItemComparer, browserViewModel.ContentsViewFilterFunction)).View;

    /// <summary>
    /// Moving a folder takes it out of its old parent's contents and into the new one's; a folder
    /// that moves is deselected.
    /// </summary>
    public FolderViewModel? ParentFolder
    {
        get => parentFolder;
        set
        {
            if (ReferenceEquals(parentFolder, value))
            {
                return;
            }

            parentFolder?.Contents.Remove(this);
            parentFolder = value;
            parentFolder?.Contents.Add(this);
            IsSelected = false;
            NotifyPropertyChanged();
            NotifyPropertyChanged(nameof(FolderLevel));
        }
    }

    public string Name
    {
        get => IsRoot
            ? FolderType switch
            {
                FolderType.Private => Resources.PrivateFolderName,
                FolderType.Shared => Resources.SharedFolderName,
                FolderType.Deleted => Resources.DeletedFolderName,
                _ => folder.Name,
            }
            : folder.Name;
        set => _ = RenameAsync(value);
    }

    public FolderType FolderType => folder.FolderType;

    public bool IsRoot => folder.IsRoot;

    public bool IsPrivate => folder.IsPrivate;

    public bool IsShared => folder.IsShared;

    public bool IsDeleted => folder.IsDeleted;

    public PrincipalRole Role
    {
        get => folder.Role;
        set
        {
            if (folder.Role != value)
            {
                folder.Role = value;
                NotifyPropertyChanged();
                NotifyPropertyChanged(nameof(CanEditPermissions));
                NotifyPropertyChanged(nameof(CanCreate));
                NotifyPropertyChanged(nameof(CanCreateMedia));
            }
        }
    }

    public DateTime CreatedAt => folder.CreatedAt == default ? createdAt : folder.CreatedAt;

    /// <summary>A folder is as popular as the media in it together.</summary>
    public int UsageCount => Media.Sum(medium => medium.UsageCount);

    public bool IsOwnedByCurrentUser => folder.OwnerUserId != null && folder.OwnerUserId == team.CurrentUser?.UserId;

    public User? OwnerUser => folder.OwnerUserId is { } ownerUserId ? team.FindUser(ownerUserId) : null;

    /// <summary>0 for a root, one more for each folder below it.</summary>
    public int FolderLevel => ParentFolder is null ? 0 : ParentFolder.FolderLevel + 1;

    public bool IsDepthLimited => FolderLevel >= MaxFolderLevel;

    public string FolderIcon => FolderType switch
    {
        FolderType.Shared => "SharedFolder",
        FolderType.Deleted => "DeletedFolder",
        _ => "Folder",
    };

    public bool IsDebugOverlayTextVisible => false;

    public string DebugOverlayText => string.Empty;

    public bool IsUploadCanceled => false;

    #region Rights

    private bool IsOffline => browserViewModel.IsOffline;

    /// <summary>In a private folder the user may do everything; in a shared one, as its role allows.</summary>
    private bool CanEditByRole => IsPrivate || Role is PrincipalRole.Owner or PrincipalRole.Manager or PrincipalRole.Editor;

    private bool CanManageByRole => IsPrivate || Role is PrincipalRole.Owner or PrincipalRole.Manager;

    /// <summary>Subfolders: not in the deleted tree, not below the depth limit; anyone may add one to the shared root.</summary>
    public bool CanCreate => !IsDeleted && !IsOffline && !IsDepthLimited && (IsRoot || CanEditByRole);

    /// <summary>Media go into any folder the user may edit, but not straight into the shared root.</summary>
    public bool CanCreateMedia => !IsDeleted && !IsOffline && !(IsRoot && IsShared) && CanEditByRole;

    public bool CanEditContent => !IsDeleted && CanEditByRole;

    public bool CanMoveContent => !IsDeleted && CanManageByRole;

    public string AddFolderTooltip => IsDeleted ? Resources.AddFolderToDeletedTooltip
        : IsDepthLimited ? Resources.AddFolderPastDepthTooltip
        : !CanCreate ? Resources.AddFolderNoPermissionsTooltip
        : Resources.AddFolderTooltip;

    public bool CanRename => !IsRoot && !IsDeleted && !IsOffline && CanManageByRole;

    public bool CanMove => !IsRoot && !IsDeleted && !IsOffline && CanManageByRole;

    public bool CanShare => !IsRoot && !IsDeleted && !IsOffline && IsPrivate;

    public bool CanUnshare => !IsRoot && !IsDeleted && !IsOffline && IsShared && IsOwnedByCurrentUser;

    public bool CanArchive => !IsRoot && !IsDeleted && !IsOffline && (IsPrivate || IsOwnedByCurrentUser);

    public bool CanDelete => !IsRoot && IsDeleted && !IsOffline && IsOwnedByCurrentUser;

    public bool CanRestore => !IsRoot && IsDeleted && !IsOffline;

    /// <summary>Only the deleted root can be emptied, and only when something is in it.</summary>
    public bool CanEmpty => IsRoot && IsDeleted && !IsOffline && HasAnything;

    public bool CanEditPermissions => !IsRoot && IsShared && !IsOffline && Role is PrincipalRole.Owner or PrincipalRole.Manager;

    public bool CanViewPermissions => !IsRoot && IsShared && !IsOffline;

    /// <summary>
    /// A folder moves into a folder that takes subfolders and is not inside it; out of the shared
    /// tree only when the user may unshare it.
    /// </summary>
    public bool CanMoveTo(FolderViewModel target) =>
        !ReferenceEquals(target, this) && !target.Parents().Contains(this) && target.FolderType switch
        {
            FolderType.Private when IsShared => CanUnshare && target.CanCreate,
            FolderType.Shared when CanMove => target.CanCreate,
            FolderType.Private => CanMove && target.CanCreate,
            _ => false,
        };

    /// <summary>Dropping on the deleted tree archives the item; elsewhere the item must be able to move here.</summary>
    public bool CanAcceptDrop(IFolderContentItem item) => IsDeleted ? item.CanArchive : item.CanMoveTo(this);

    #endregion

    #region View state

    public bool IsSelected
    {
        get => isSelected;
        set
        {
            if (isSelected != value)
            {
                isSelected = value;
                NotifyPropertyChanged();
                browserViewModel.SubfolderSelectionChanged();
            }
        }
    }

    public bool IsExpanded
    {
        get => isExpanded;
        set
        {
            if (isExpanded != value)
            {
                isExpanded = value;
                NotifyPropertyChanged();
            }
        }
    }

    /// <summary>Selecting a folder in the tree opens it in the browser.</summary>
    public bool IsSelectedInTreeView
    {
        get => isSelectedInTreeView;
        set
        {
            if (isSelectedInTreeView != value)
            {
                isSelectedInTreeView = value;
                NotifyPropertyChanged();
                if (value)
                {
                    browserViewModel.CurrentFolder = this;
                }
            }
        }
    }

    public bool IsRenamingInGridView
    {
        get => isRenamingInGridView;
        set
        {
            if (isRenamingInGridView != value)
            {
                isRenamingInGridView = value;
                NotifyPropertyChanged();
            }
        }
    }

    public bool IsRenamingInTreeView
    {
        get => isRenamingInTreeView;
        set
        {
            if (isRenamingInTreeView != value)
            {
                isRenamingInTreeView = value;
                NotifyPropertyChanged();
            }
        }
    }

    /// <summary>The media filter changed: the folder's own view filters again.</summary>
    public void NotifyFilterChanged()
    {
        contentsViewSource?.View.Refresh();
        NotifyPropertyChanged(nameof(ContentsView));
    }

    /// <summary>The browser left this folder: its subfolders' views are let go and made anew when shown again.</summary>
    public void ClearSubfoldersView()
    {
        foreach (var subfolder in Subfolders)
        {
            subfolder.contentsViewSource = null;
        }
    }

    /// <summary>A medium of this folder has its thumbnail.</summary>
    public void NotifyMediumReady() => browserViewModel.NotifyFolderReady(this);

    #endregion

    /// <summary>The folders above this one, nearest first.</summary>
    public IEnumerable<FolderViewModel> Parents()
    {
        for (var parent = ParentFolder; parent is not null; parent = parent.ParentFolder)
        {
            yield return parent;
        }
    }

    /// <summary>Every folder below this one.</summary>
    public IEnumerable<FolderViewModel> Descendants()
    {
        foreach (var subfolder in Subfolders)
        {
            yield return subfolder;
            foreach (var descendant in subfolder.Descendants())
            {
                yield return descendant;
            }
        }
    }

    public bool CancelUpload() => false;

    /// <summary>
    /// Moves the folder on the service (with the permissions it is to have in the shared tree), then
    /// takes the folder as the service now has it.
    /// </summary>
    public async Task MoveTo(FolderViewModel newParent, FolderPermission[]? permissions = null)
    {
        var newParentId = newParent.Folder.Id;
        await teamMedia.UpdateFolderAsync(folder.Id, new UpdateFolderArgs { ParentFolderId = newParentId, Permissions = permissions! })
            .ConfigureAwait(true);
        Folder = await teamMedia.GetFolderAsync(folder.Id).ConfigureAwait(true) ?? folder;
    }

    public Task ArchiveAsync() => teamMedia.ArchiveFolderAsync(folder.Id);

    public Task DeleteAsync() => teamMedia.DeleteFolderAsync(folder.Id);

    public Task RestoreAsync() => teamMedia.RestoreFolderAsync(folder.Id);

    public override string ToString() => folder.ToString();

    /// <summary>
    /// A blank name is ignored; the new name shows at once and goes back when the service refuses it.
    /// </summary>
    private async Task RenameAsync(string newName)
    {
        var oldName = folder.Name;
        if (isRevertingName || IsRoot || string.IsNullOrWhiteSpace(newName) || newName == oldName)
        {
            return;
        }

        folder.Name = newName;
        NotifyPropertyChanged(nameof(Name));
        try
        {
            await teamMedia.UpdateFolderAsync(folder.Id, new UpdateFolderArgs { Name = newName }).ConfigureAwait(true);
        }
        catch (Exception exception)
        {
            Loggers.TeamMedia.LogError($"Failed to rename the folder {folder.Id}: {exception}");
            browserViewModel.ToastNotifications.AddError(Resources.TeamMediaGenericErrorMessage, exception);
            isRevertingName = true;
            folder.Name = oldName;
            NotifyPropertyChanged(nameof(Name));
            isRevertingName = false;
        }
    }

    private void ContentsChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        NotifyPropertyChanged(nameof(HasSubfolders));
        NotifyPropertyChanged(nameof(HasMedia));
        NotifyPropertyChanged(nameof(HasAnything));
        NotifyPropertyChanged(nameof(State));
        NotifyPropertyChanged(nameof(CanEmpty));
        if (ReferenceEquals(browserViewModel.CurrentFolder, this))
        {
            browserViewModel.NotifyFolderCollectionChanged();
        }
    }
}
