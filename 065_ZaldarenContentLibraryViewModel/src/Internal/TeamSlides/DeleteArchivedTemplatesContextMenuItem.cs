/*
 * Permanently deletes every template matching the injected predicate, after the user confirms. All
 * server deletions start at once and are awaited together under the wait cursor. Afterwards only
 * templates whose deletion task did not fault are removed from the manifest, and listeners are
 * notified whether or not anything failed. On failure, the failed template ids are logged and an
 * error message box is shown.
 */
using Zaldaren.ContentLibrary.ViewModel.TeamSlides;
using Zaldaren.Diagnostics;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Resources;
using Zaldaren.ContentLibrary.Resources.Properties;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.ViewModel;
using Microsoft.Extensions.Logging;
using System;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using IMessageBox = Zaldaren.Windows.Forms.IMessageBox;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.TeamSlides
{
    sealed class DeleteArchivedTemplatesContextMenuItem : IContextMenuItem
    {
        readonly ITeamSlides teamSlides;
        readonly ITeamSlidesManifest teamSlidesManifest;
        readonly INotifyUpdated notifyUpdated;
        readonly Zaldaren.Windows.Forms.IMessageBox messageBox;
        readonly IDeleteConfirmation deleteConfirmation;
        readonly IWaitCursor waitCursor;
        /// <summary>
        /// Decides both which templates get deleted and, through Enabled, whether the menu item is
        /// usable at all.
        /// </summary>
        readonly Func<ITeamTemplate, bool> teamTemplatePredicate;

        public bool Enabled
        {
            get { return teamSlidesManifest.Templates.Any(teamTemplatePredicate); }
        }

        public string Text { get { return Zaldaren.ContentLibrary.Resources.Properties.Resources.EmptyDeletedProjectsFolderText; } }

        public Image Image { get { return StockResources.GetSharedImage(StockImages.Trash); } }

        public DeleteArchivedTemplatesContextMenuItem(ITeamSlides teamSlides, ITeamSlidesManifest teamSlidesManifest, INotifyUpdated notifyUpdated,
            Zaldaren.Windows.Forms.IMessageBox messageBox, IDeleteConfirmation deleteConfirmation, IWaitCursor waitCursor, Func<ITeamTemplate, bool> teamTemplatePredicate)
        {
            this.teamSlides = teamSlides;
            this.teamSlidesManifest = teamSlidesManifest;
            this.notifyUpdated = notifyUpdated;
            this.messageBox = messageBox;
            this.deleteConfirmation = deleteConfirmation;
            this.waitCursor = waitCursor;
            this.teamTemplatePredicate = teamTemplatePredicate;
        }

        public async Task ExecuteAsync()
        {
            // Enabled is checked again because the manifest may have changed since the menu was
            // shown.
            if (!Enabled)
                return;

            if (!deleteConfirmation.Confirm(Zaldaren.Resources.Properties.Resources.TeamSlides, Zaldaren.ContentLibrary.Resources.Properties.Resources.EmptyDeletedProjectsFolderConfirmation))
                return;

            // ToArray starts every DeleteTemplateAsync call right now and pairs each task with its
            // template. Without it, each later enumeration of the lazy query would call the server
            // again and the outcomes could not be matched to templates.
            var tuples = teamSlidesManifest.Templates.Where(teamTemplatePredicate).Select(teamTemplate =>
                Tuple.Create(teamTemplate, teamSlides.DeleteTemplateAsync(teamTemplate.Id))).ToArray();

            try
            {
                using (waitCursor.Show())
                    await Task.WhenAll(tuples.Select(tuple => tuple.Item2)).ConfigureAwait(true);
            }
            catch (Exception ex)
            {
                var failedTemplateIds = tuples.Where(tuple => tuple.Item2.IsFaulted).Select(tuple => tuple.Item1.Id).ToArray();

                Loggers.TeamSlides.LogCritical(ex, "DeleteArchivedTemplatesContextMenuItem.ExecuteAsync Exception when emptying Deleted Items for templates {FailedTemplateIds}: {ExceptionMessage}", failedTemplateIds, ex.Message);
                messageBox.Show(Zaldaren.ContentLibrary.Resources.Properties.Resources.EmptyDeletedProjectsFolderError, Zaldaren.Resources.Properties.Resources.TeamSlides, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
            finally
            {
                // Runs after both success and failure, but not when the user declines the
                // confirmation above. Templates whose deletion faulted stay in the manifest and
                // still count toward Enabled.
                foreach (var tuple in tuples.Where(tuple => tuple.Item2.IsFaulted == false))
                    teamSlidesManifest.RemoveTemplate(tuple.Item1.Id);

                notifyUpdated.NotifyUpdated();
            }
        }
    }
}
