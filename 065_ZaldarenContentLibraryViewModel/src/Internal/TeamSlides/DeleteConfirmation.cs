/*
 * Asks the user to confirm a deletion with a warning-style OK/Cancel box, passing one extra
 * resource string to the box. Cancel is the default button, so pressing Enter does not delete, and
 * only OK returns true.
 */
using System.Windows.Forms;
using Zaldaren.ContentLibrary.Resources.Properties;
using Zaldaren.Resources.Properties;
using Zaldaren.Windows.Forms;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.TeamSlides
{
    sealed class DeleteConfirmation : IDeleteConfirmation
    {
        public bool Confirm(string title, string text)
        {
            return MessageBoxEx.Show(MessageBoxEx.Owner, text, title, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2,
                new[] { Zaldaren.Resources.Properties.Resources.AndDelete }) == DialogResult.OK;
        }
    }
}
