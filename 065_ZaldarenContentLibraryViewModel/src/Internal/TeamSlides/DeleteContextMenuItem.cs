/*
 * Shared flow for deleting one team item. ExecuteAsync returns without doing anything when Enabled
 * is false; otherwise it runs the subclass's DeleteAsync. On any exception it logs the item id
 * together with the concrete subclass name, shows the subclass's error text and skips
 * notification. After a normal return it notifies listeners. Subclasses supply Enabled,
 * DeleteAsync and, optionally, a different Text.
 */
using Zaldaren.Diagnostics;
using Zaldaren.ContentLibrary.Resources.Properties;
using Zaldaren.Model;
using Zaldaren.Resources.Properties;
using Zaldaren.Windows.Forms.ViewModel;
using Microsoft.Extensions.Logging;
using System;
using System.Drawing;
using System.Threading.Tasks;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.TeamSlides
{
    abstract class DeleteContextMenuItem : IContextMenuItem
    {
        readonly INotifyUpdated notifyUpdated;
        readonly Zaldaren.Windows.Forms.IMessageBox messageBox;
        readonly string errorMessage;
        readonly string teamItemId;

        public abstract bool Enabled { get; }

        public virtual string Text { get { return Zaldaren.ContentLibrary.Resources.Properties.Resources.Delete; } }

        public Image Image { get { return Zaldaren.Resources.StockResources.GetSharedImage(Zaldaren.Resources.StockImages.Trash); } }

        protected DeleteContextMenuItem(INotifyUpdated notifyUpdated, Zaldaren.Windows.Forms.IMessageBox messageBox, string errorMessage, string teamItemId)
        {
            this.notifyUpdated = notifyUpdated;
            this.messageBox = messageBox;
            this.errorMessage = errorMessage;
            this.teamItemId = teamItemId;
        }

        public async Task ExecuteAsync()
        {
            if (!Enabled)
                return;

            try
            {
                await DeleteAsync().ConfigureAwait(true);
            }
            catch (Exception ex)
            {
                Loggers.TeamSlides.LogCritical(ex, "DeleteContextMenuItem.ExecuteAsync Exception when deleting team item {TeamItemId} ({TeamItemType}): {ExceptionMessage}", teamItemId, GetType().Name, ex.Message);
                messageBox.Show(errorMessage, Zaldaren.Resources.Properties.Resources.TeamSlides, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);

                // Returning here skips NotifyUpdated, so listeners are not refreshed after a
                // failed delete.
                return;
            }

            // Also runs when DeleteAsync returns without deleting anything, as the subclasses do
            // when the user declines the confirmation.
            notifyUpdated.NotifyUpdated();
        }

        /// <summary>
        /// Failures must surface as exceptions; only a thrown exception triggers the error path
        /// above.
        /// </summary>
        protected abstract Task DeleteAsync();
    }
}
