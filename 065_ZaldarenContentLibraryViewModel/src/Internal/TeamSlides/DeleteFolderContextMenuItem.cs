/*
 * Deletes one team folder after confirmation. The folder is deleted on the server first, then
 * removed from the manifest. Its templates are marked archived so they show up among deleted
 * items. Finally the folder is removed from the selection, and its radio button is disposed and
 * dropped from the shared list. Admins may always delete; other users may delete only when they
 * own every non-archived template in the folder.
 */
using System.Collections.Generic;
using System.Linq;
using Zaldaren.ContentLibrary.ViewModel.TeamSlides;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ContentLibrary.Resources.Properties;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.ViewModel;
using System;
using System.Threading.Tasks;
using IMessageBox = Zaldaren.Windows.Forms.IMessageBox;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.TeamSlides
{
    sealed class DeleteFolderContextMenuItem : DeleteContextMenuItem
    {
        readonly IDeleteConfirmation deleteConfirmation;
        readonly IWaitCursor waitCursor;
        readonly ITeamSlides teamSlides;
        readonly ITeamSlidesManifest teamSlidesManifest;
        readonly ISelection<string> folderSelection;
        readonly IList<ITeamFolderRadioButton> teamFolderRadioButtons;
        readonly string teamFolderId;
        readonly string userId;
        readonly bool isTeamAdmin;

        public override bool Enabled
        {
            // All returns true for an empty sequence. A folder that is empty, or holds only
            // archived templates, can therefore be deleted by any user.
            get { return isTeamAdmin || teamSlidesManifest.Templates.Where(teamTemplate => !teamTemplate.Archived && teamFolderId.Equals(teamTemplate.FolderId)).All(teamTemplate => userId.Equals(teamTemplate.UserId)); }
        }

        public DeleteFolderContextMenuItem(INotifyUpdated notifyUpdated, Zaldaren.Windows.Forms.IMessageBox messageBox, IDeleteConfirmation deleteConfirmation, IWaitCursor waitCursor, ITeamSlides teamSlides, ITeamSlidesManifest teamSlidesManifest,
            ISelection<string> folderSelection, IList<ITeamFolderRadioButton> teamFolderRadioButtons, string teamFolderId, string userId, bool isTeamAdmin) : base(notifyUpdated, messageBox, Zaldaren.ContentLibrary.Resources.Properties.Resources.DeleteFolderError, teamFolderId)
        {
            this.deleteConfirmation = deleteConfirmation;
            this.waitCursor = waitCursor;
            this.teamSlides = teamSlides;
            this.teamSlidesManifest = teamSlidesManifest;
            this.folderSelection = folderSelection;
            this.teamFolderRadioButtons = teamFolderRadioButtons;
            this.teamFolderId = teamFolderId;
            this.userId = userId;
            this.isTeamAdmin = isTeamAdmin;
        }

        protected override async Task DeleteAsync()
        {
            // Declining returns normally, so the base class still notifies listeners.
            if (!deleteConfirmation.Confirm(Zaldaren.Resources.Properties.Resources.TeamSlides, Zaldaren.ContentLibrary.Resources.Properties.Resources.DeleteTeamFolderConfirmation))
                return;

            using (waitCursor.Show())
            {
                // Delete team folders
                await teamSlides.DeleteFolderAsync(teamFolderId).ConfigureAwait(true);

                // Runs only after the server delete succeeds. If that call throws, the base class
                // reports the error and no local state has changed.
                teamSlidesManifest.RemoveFolder(teamFolderId);

                // Marks every template of the folder, including any that were already archived.
                foreach (var teamTemplate in teamSlidesManifest.Templates.Where(template => teamFolderId.Equals(template.FolderId)))
                    teamTemplate.Archived = true; // Folder does not exist, so its Templates will appear in the DeletedItems folder.

                // De-select and delete folder's radio button
                folderSelection.Remove(teamFolderId);

                // Requires exactly one radio button with this folder id; otherwise Single throws
                // and the base class reports the error.
                var teamFolderRadioButton = teamFolderRadioButtons.Single(radioButton => teamFolderId.Equals(radioButton.FolderId));

                // The button is disposed and then removed from the same list that
                // AddNewFolderButton appends to.
                teamFolderRadioButton.Dispose();
                teamFolderRadioButtons.Remove(teamFolderRadioButton);
            }
        }
    }
}
