/*
 * Shows information, warning and error message boxes from any thread by moving the work onto a
 * dispatcher first. The three public methods differ only in the icon they pass to ShowMessageBox.
 * ShowMessageBox calls itself again through the dispatcher when the caller lacks access, and
 * otherwise builds a link message box with an empty title and one OK button, shown modally over
 * the given owner.
 */
using System;
using System.Windows;
using Zaldaren.Doubles.Windows.Threading;
using Zaldaren.Wpf;
using Window = System.Windows.Window;

namespace ElbeLia.Packaging
{
    internal sealed class DispatchedDialog : IDispatchedDialog
    {
        private readonly IDispatcher dispatcher;
        private readonly IDialogFactory dialogFactory;

        public DispatchedDialog(IDispatcher dispatcher, IDialogFactory dialogFactory)
        {
            this.dispatcher = dispatcher;
            this.dialogFactory = dialogFactory;
        }

        public void ShowInformation(string message, Window owner)
        {
            ShowMessageBox(message, MessageBoxImage.Information, owner);
        }
        public void ShowWarning(string message, Window owner)
        {
            ShowMessageBox(message, MessageBoxImage.Warning, owner);
        }

        public void ShowError(string message, Window owner)
        {
            ShowMessageBox(message, MessageBoxImage.Error, owner);
        }

        private void ShowMessageBox(string message, MessageBoxImage image, Window owner)
        {
            // A caller without dispatcher access never builds the dialog itself; only the
            // re-entered call, made on the dispatcher, reaches the factory.
            if (!dispatcher.CheckAccess())
            {
                dispatcher.Invoke(new Action(() =>
                {
                    ShowMessageBox(message, image, owner);
                }));
                // Without this return the dialog would also be created on the calling thread, so
                // it would be shown twice.
                return;
            }

            dialogFactory.CreateLinkMessageBox(
                string.Empty, 
                message,
                LinkMessageBoxButtons.OK, 
                image,
                owner).ShowDialog();
        }
    }
}
