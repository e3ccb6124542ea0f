/*
 * Radio button for one team folder, kept in step with the folder selection in both directions.
 * Checking or unchecking it adds or removes its FolderId, except for All Projects; updates of the
 * selection set Checked under the updatingFromViewModel guard, so nothing is written back. Team
 * templates dropped on it are archived or moved through the team slides service. The local
 * manifest and the folder selection are updated next, and then the folder list is notified.
 * Renaming is delegated to a renameable whose operation is RenameAsync. Dispose unsubscribes from
 * the folder selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Zaldaren.ContentLibrary.ViewModel.TeamSlides;
using Zaldaren.Diagnostics;
using Zaldaren.Model;
using Zaldaren.Resources.Properties;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.ViewModel;
using Microsoft.Extensions.Logging;
using DataFormats = System.Windows.Forms.DataFormats;
using DragDropEffects = System.Windows.Forms.DragDropEffects;
using DragEventArgs = System.Windows.Forms.DragEventArgs;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.TeamSlides;

internal sealed class TeamFolderRadioButton : Windows.Forms.ViewModel.RadioButton, ITeamFolderRadioButton
{
	/// <summary>
	/// Handlers are attached directly to the renameable, so they receive its rename state events.
	/// </summary>
	public event EventHandler<Zaldaren.ThreeSixty.Model.EventArgs<bool>> RenameStateChanged
	{
		add => renameable.RenameStateChanged += value;
		remove => renameable.RenameStateChanged -= value;
	}

	/// <summary>
	/// True only while FolderSelectionUpdated sets Checked, so OnCheckedChanged skips writing the
	/// selection back.
	/// </summary>
	private bool updatingFromViewModel;

	private readonly ISelection<string> folderSelection;
	private readonly ITeamSlides teamSlides;
	private readonly ITeamSlidesManifest teamSlidesManifest;
	private readonly IWaitCursor waitCursor;
	private readonly INotifyUpdated foldersNotifyUpdated;
	private readonly Zaldaren.Windows.Forms.IMessageBox messageBox;
	private readonly Func<Task> deleteAsyncFunc;
	private readonly IRenameable renameable;
	private readonly string userId;

	public string FolderId { get; }
	public IEnumerable<IContextMenuItem> ContextMenuItems { get; set; }
	public TeamFolderType FolderType { get; }
	public bool IsRenaming => renameable.IsRenaming;

	/// <summary>
	/// The initial checked state uses the static IsSelected, because no field is assigned yet when
	/// the base constructor runs.
	/// </summary>
	public TeamFolderRadioButton(string text, string teamFolderId, TeamFolderType folderType, ISelection<string> folderSelection, ITeamSlides teamSlides, ITeamSlidesManifest teamSlidesManifest, IWaitCursor waitCursor, INotifyUpdated foldersNotifyUpdated, Zaldaren.Windows.Forms.IMessageBox messageBox, Func<Task> deleteAsyncFunc, Func<Func<string, Task>, IRenameable> renameableFactory, string userId)
		: base(true, IsSelected(folderSelection, teamFolderId), text)
	{
		this.folderSelection = folderSelection;
		this.teamSlides = teamSlides;
		this.teamSlidesManifest = teamSlidesManifest;
		this.waitCursor = waitCursor;
		this.foldersNotifyUpdated = foldersNotifyUpdated;
		this.messageBox = messageBox;
		this.deleteAsyncFunc = deleteAsyncFunc;
		// Commits on the renameable run RenameAsync, so a failed folder rename is logged and
		// reported by the renameable.
		renameable = renameableFactory(RenameAsync);
		this.userId = userId;

		FolderId = teamFolderId;
		ContextMenuItems = Enumerable.Empty<IContextMenuItem>();
		FolderType = folderType;

		folderSelection.Updated += FolderSelectionUpdated;
	}

	public void Dispose()
	{
		folderSelection.Updated -= FolderSelectionUpdated;
	}

	public void StartRename()
	{
		renameable.StartRename();
	}

	public Task CommitRenameAsync(string newName)
	{
		return renameable.CommitRenameAsync(newName);
	}

	public void CancelRename()
	{
		renameable.CancelRename();
	}

	public DragDropEffects GetDragDropEffects(DragEventArgs dragEventArgs)
	{
		// The drag payload is read as a template id in the string format; a payload of any other
		// type yields null.
		var teamTemplateId = dragEventArgs.Data.GetData(DataFormats.StringFormat) as string;

		return CanMoveTeamTemplate(teamTemplateId) ? DragDropEffects.Move : DragDropEffects.None;
	}

	public void OnDragDrop(DragEventArgs dragEventArgs)
	{
		var teamTemplateId = dragEventArgs.Data.GetData(DataFormats.StringFormat) as string;

		if (CanMoveTeamTemplate(teamTemplateId))
		{
			MoveTeamTemplateAsync(teamTemplateId).ForceExceptionsToForeground();
		}
	}

	public Task DeleteAsync()
	{
		return deleteAsyncFunc();
	}

	internal bool CanMoveTeamTemplate(string teamTemplateId)
	{
		var template = teamSlidesManifest.GetTemplate(teamTemplateId);

		// Owners may always move their template; others may do so only when the target is not
		// Deleted Projects and the template is not archived. For example, a non-owner dragging an
		// archived template gets DragDropEffects.None everywhere.
		return template != null && (userId.Equals(template.UserId, StringComparison.Ordinal) || (FolderType != TeamFolderType.DeletedProjects && !template.Archived));
	}

	internal async Task MoveTeamTemplateAsync(string teamTemplateId)
	{
		var template = teamSlidesManifest.GetTemplate(teamTemplateId);

		// Skipped only when the template is already here and active; an archived template whose
		// folder is this one still proceeds, which restores it.
		if (template == null || (template.FolderId == FolderId && !template.Archived))
		{
			return;
		}

		try
		{
			using (waitCursor.Show())
			{
				// Deleted Projects archives without changing the folder id; every other type moves
				// the template remotely, then locally, and unarchives it.
				if (FolderType == TeamFolderType.DeletedProjects)
				{
					await teamSlides.ArchiveTemplateAsync(template.Id).ConfigureAwait(true);
					template.Archived = true;
				}
				else
				{
					await teamSlides.MoveTemplateAsync(teamTemplateId, FolderId).ConfigureAwait(true);
					teamSlidesManifest.MoveTemplate(teamTemplateId, FolderId);
					template.Archived = false;
				}
			}

			// After a move, All Projects clears the folder selection and a user-created folder
			// becomes the only selected one; Deleted Projects leaves the selection unchanged.
			switch (FolderType)
			{
				case TeamFolderType.AllProjects:
					foreach (var folderId in folderSelection.Current)
					{
						folderSelection.Remove(folderId);
					}
					break;
				case TeamFolderType.UserCreated:
					folderSelection.Set(FolderId);
					break;
			}

			// Reached only when all steps succeed; a failure in the selection changes is also
			// caught and reported below.
			foldersNotifyUpdated.NotifyUpdated();
		}
		catch (Exception e)
		{
			Loggers.TeamSlides.LogCritical(e, "TeamFolderRadioButton.MoveTeamTemplateAsync Exception when moving team template {TemplateId} to folder {DestinationFolderId} ({DestinationFolderType}): {ExceptionMessage}", teamTemplateId, FolderId, FolderType, e.Message);
			messageBox.Show(Resources.Properties.Resources.MoveProjectError, Zaldaren.Resources.Properties.Resources.TeamSlides, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
		}
	}

	protected override void OnCheckedChanged(EventArgs eventArgs)
	{
		base.OnCheckedChanged(eventArgs);

		if (updatingFromViewModel)
		{
			return;
		}

		// The All Projects button never writes the selection; a button with an empty FolderId
		// counts as checked while the selection is empty.
		if (FolderType == TeamFolderType.AllProjects)
		{
			return;
		}

		if (Checked)
		{
			folderSelection.Add(FolderId);
		}
		else
		{
			folderSelection.Remove(FolderId);
		}
	}

	private async Task RenameAsync(string newName)
	{
		await teamSlides.RenameFolderAsync(FolderId, newName).ConfigureAwait(true);
		teamSlidesManifest.RenameFolder(FolderId, newName);
		// Text changes only after both the service and the manifest accept the name; an exception
		// leaves the old text in place.
		Text = newName;
	}

	private void FolderSelectionUpdated(object sender, EventArgs e)
	{
		var isSelected = IsSelected(folderSelection, FolderId);

		// Skipped when Checked already matches, so no checked change is raised needlessly.
		if (isSelected == Checked)
		{
			return;
		}

		updatingFromViewModel = true;
		Checked = isSelected;
		updatingFromViewModel = false;
	}

	private static bool IsSelected(ISelection<string> selection, string folderId)
	{
		// && binds tighter than ||: an empty folderId with an empty selection gives true, and "a"
		// with a selection of {"a","b"} also gives true.
		return string.IsNullOrEmpty(folderId) && !selection.Current.Any() || selection.Current.Contains(folderId);
	}
}
