/*
 * Deletes one template in two stages. A live template is archived without asking, which moves it
 * to deleted items. An already archived template is permanently deleted after confirmation. Text
 * switches to the permanent-delete wording for archived templates. Admins and the template's owner
 * may use the item. The template object is fetched once, and its Archived flag is read at each
 * call, so a second run on the same item permanently deletes the template.
 */
using Zaldaren.ContentLibrary.ViewModel.TeamSlides;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ContentLibrary.Resources.Properties;
using Zaldaren.Resources.Properties;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.ViewModel;
using System;
using System.Threading.Tasks;
using IMessageBox = Zaldaren.Windows.Forms.IMessageBox;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.TeamSlides
{
    sealed class DeleteTemplateContextMenuItem : DeleteContextMenuItem
    {
        readonly ITeamTemplate template;
        readonly IDeleteConfirmation deleteConfirmation;
        readonly IWaitCursor waitCursor;
        readonly ITeamSlides teamSlides;
        readonly ITeamSlidesManifest teamSlidesManifest;
        readonly ISelection<string> selection;
        readonly string teamTemplateId;
        readonly string userId;
        readonly bool isTeamAdmin;

        public override bool Enabled
        {
            get { return isTeamAdmin || userId.Equals(template.UserId); }
        }

        public override string Text
        {
            get
            {
                if (template.Archived)
                    return Zaldaren.ContentLibrary.Resources.Properties.Resources.PermanentlyDelete;

                return base.Text;
            }
        }

        public DeleteTemplateContextMenuItem(INotifyUpdated notifyUpdated, Zaldaren.Windows.Forms.IMessageBox messageBox, IDeleteConfirmation deleteConfirmation, IWaitCursor waitCursor,
            ITeamSlides teamSlides, ITeamSlidesManifest teamSlidesManifest, ISelection<string> selection, string teamTemplateId, string userId, bool isTeamAdmin) :
            base(notifyUpdated, messageBox, Zaldaren.ContentLibrary.Resources.Properties.Resources.DeleteTemplateError, teamTemplateId)
        {
            this.deleteConfirmation = deleteConfirmation;
            this.waitCursor = waitCursor;
            this.teamSlides = teamSlides;
            this.teamSlidesManifest = teamSlidesManifest;
            this.selection = selection;
            this.teamTemplateId = teamTemplateId;
            this.userId = userId;
            this.isTeamAdmin = isTeamAdmin;

            // Looked up once. Later reads see changes made to this object, such as the Archived
            // flag set below.
            template = teamSlidesManifest.GetTemplate(teamTemplateId);
        }

        protected override async Task DeleteAsync()
        {
            if (template.Archived)
            {
                // Declining returns before the selection is touched, so the template stays
                // selected.
                if (!deleteConfirmation.Confirm(Zaldaren.Resources.Properties.Resources.TeamSlides, Zaldaren.ContentLibrary.Resources.Properties.Resources.DeleteTemplateConfirmation))
                    return;

                using (waitCursor.Show())
                {
                    // Delete team template
                    await teamSlides.DeleteTemplateAsync(teamTemplateId).ConfigureAwait(true);

                    // Update manifest
                    teamSlidesManifest.RemoveTemplate(teamTemplateId);
                }
            }
            else
            {
                using (waitCursor.Show())
                {
                    // Archive team template
                    await teamSlides.ArchiveTemplateAsync(teamTemplateId).ConfigureAwait(true);

                    // Update manifest
                    template.Archived = true;
                }
            }

            // Reached after a successful archive or delete, and the template is deselected in both
            // cases.
            selection.Remove(teamTemplateId);
        }
    }
}
