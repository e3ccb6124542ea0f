/*
 * Context menu item that restores an archived team template into the folder recorded on the
 * template. When the manifest has no such folder, it restores to All Projects. The item is enabled
 * for team admins and for the template's owner. ExecuteAsync moves the template through the team
 * slides service under a wait cursor, then mirrors the move in the local manifest and clears
 * Archived. On success it removes the template from the selection and raises an update. On failure
 * it logs, shows an error naming the template, and leaves the selection as it is.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;
using Zaldaren.ContentLibrary.ViewModel.TeamSlides;
using Zaldaren.Diagnostics;
using Zaldaren.Model;
using Zaldaren.Resources;
using Zaldaren.Resources.Properties;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.ViewModel;
using Microsoft.Extensions.Logging;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.TeamSlides;

internal sealed class RestoreTemplateContextMenuItem : IContextMenuItem
{
	private readonly ITeamFolder folder;
	private readonly INotifyUpdated notifyUpdated;
	private readonly Zaldaren.Windows.Forms.IMessageBox messageBox;
	private readonly IWaitCursor waitCursor;
	private readonly ITeamSlides teamSlides;
	private readonly ITeamSlidesManifest teamSlidesManifest;
	private readonly ITeamTemplate template;
	private readonly ISelection<string> selection;
	private readonly string userId;
	private readonly bool isTeamAdmin;

	/// <summary>
	/// Ownership is an ordinal, case-sensitive id comparison; userId is dereferenced, so it must be
	/// non-null.
	/// </summary>
	public bool Enabled => isTeamAdmin || userId.Equals(template.UserId, StringComparison.Ordinal);

	/// <summary>
	/// With no folder found, the label falls back to All Projects and a null folder id is passed to
	/// both moves.
	/// </summary>
	public string Text => string.Format(Resources.Properties.Resources.RestoreToX, folder?.Name ?? Resources.Properties.Resources.AllProjects);
	public Image Image => StockResources.GetSharedImage(StockImages.RestoreToFolder);

	public RestoreTemplateContextMenuItem(INotifyUpdated notifyUpdated, Zaldaren.Windows.Forms.IMessageBox messageBox, IWaitCursor waitCursor, ITeamSlides teamSlides, ITeamSlidesManifest teamSlidesManifest, ITeamTemplate template, ISelection<string> selection, string userId, bool isTeamAdmin)
	{
		this.notifyUpdated = notifyUpdated;
		this.messageBox = messageBox;
		this.waitCursor = waitCursor;
		this.teamSlides = teamSlides;
		this.teamSlidesManifest = teamSlidesManifest;
		this.template = template;
		this.selection = selection;
		this.userId = userId;
		this.isTeamAdmin = isTeamAdmin;
		// The folder is looked up once here, so ExecuteAsync uses the folder found at construction
		// time.
		folder = teamSlidesManifest.GetFolder(template.FolderId);
	}

	public async Task ExecuteAsync()
	{
		// Repeats the Enabled check, so a call that bypasses the menu state does nothing.
		if (!Enabled)
		{
			return;
		}

		try
		{
			using (waitCursor.Show())
			{
				// The service call comes first, so the local manifest and the Archived flag change
				// only if it did not throw.
				await teamSlides.MoveTemplateAsync(template.Id, folder?.Id).ConfigureAwait(true);
				teamSlidesManifest.MoveTemplate(template.Id, folder?.Id);
				template.Archived = false;
			}
		}
		catch (Exception e)
		{
			Loggers.TeamSlides.LogCritical(e, "RestoreTemplateContextMenuItem.ExecuteAsync Exception when restoring team template {TemplateId} to folder {DestinationFolderId}: {ExceptionMessage}", template.Id, folder?.Id, e.Message);
			messageBox.Show(string.Format(Resources.Properties.Resources.TeamTemplateRestoreError, template.Name), Zaldaren.Resources.Properties.Resources.TeamSlides, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
			// Returning here skips the selection change and the update notification below.
			return;
		}

		selection.Remove(template.Id);
		notifyUpdated.NotifyUpdated();
	}
}
