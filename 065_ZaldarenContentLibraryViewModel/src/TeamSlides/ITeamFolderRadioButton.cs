/*
 * Declares one entry in the team folder list. It is a radio button that can be renamed, deleted
 * and disposed. It carries its folder id, folder type and context menu items, and handles
 * drag-and-drop onto itself.
 */
using Zaldaren.Windows.Forms.ViewModel;
using System.Windows.Forms;
using System;
using System.Collections.Generic;

namespace Zaldaren.ContentLibrary.ViewModel.TeamSlides;

public interface ITeamFolderRadioButton : IRadioButton, IRenameable, IDeleteable, IDisposable
{
    string FolderId { get; }

    IEnumerable<IContextMenuItem> ContextMenuItems { get; }

    TeamFolderType FolderType { get; }

    DragDropEffects GetDragDropEffects(DragEventArgs dragEventArgs);

    void OnDragDrop(DragEventArgs dragEventArgs);
}
