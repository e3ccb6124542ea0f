/*
 * Contract for any item listed in a folder view. It exposes the item's name, parent folder,
 * sharing and lifecycle flags, selection, creation date, usage count and debug overlay text. Its
 * actions are cancelling an upload, checking and making a move, and asynchronous archive, delete
 * and restore.
 */
using System;
using System.Threading.Tasks;

namespace ElbeLia.TeamMedia
{
    public interface IFolderContentItem
    {
        string Name { get; }

        FolderViewModel ParentFolder { get; set; }

        bool IsPrivate { get; }
        bool IsShared { get; }
        bool IsDeleted { get; }
        bool CanArchive { get; }
        bool CanDelete { get; }
        bool CanRestore { get; }
        bool CanUnshare { get; }

        bool IsSelected { get; set; }

        bool IsUploadCanceled { get; }

        DateTime CreatedAt { get; }

        int UsageCount { get; }

        bool IsDebugOverlayTextVisible { get; }
        string DebugOverlayText { get; }

        bool CancelUpload();

        #region Move

        bool CanMoveTo(FolderViewModel folder);
        /// <summary>
        /// permissions defaults to null when the caller passes none.
        /// </summary>
        Task MoveTo(FolderViewModel newParent, FolderPermission[] permissions = null);

        #endregion

        #region Archive, Restore & Delete

        Task ArchiveAsync();

        Task DeleteAsync();

        Task RestoreAsync();

        #endregion
    }
}
