/*
 * Reports desktop service connection errors in a modal link message box with an OK button and an
 * error icon, built through the dialog factory. Status messages are accepted and discarded.
 */
using System.Windows;
using Zaldaren.ErrorReporting;

namespace Zaldaren.Wpf
{
    internal sealed class DesktopServiceConnectionMessageHandler : IDesktopServiceConnectionMessageHandler
    {
        private readonly IDialogFactory dialogFactory;

        public DesktopServiceConnectionMessageHandler(IDialogFactory dialogFactory)
        {
            this.dialogFactory = dialogFactory;
        }

        public void DisplayStatus(string status)
        {
        }

        public void DisplayError(string title, string linkErrorText, string plainErrorText)
        {
            // No owner is passed, so the factory falls back to the application's main window.
            IDialog dialog = dialogFactory.CreateLinkMessageBox(title, linkErrorText, LinkMessageBoxButtons.OK, MessageBoxImage.Error);
            // Blocks until the user closes the message box.
            dialog.ShowDialog();
        }
    }
}
