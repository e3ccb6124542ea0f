/*
 * Backs a three-choice save-changes dialog. Each command records a Windows Forms DialogResult, and
 * the two commands that do not save also close the host WPF window, passed as the command
 * parameter, by setting its DialogResult to false.
 */
using Zaldaren.Wpf;
using System.Windows;
using Window = System.Windows.Window;
using System.Windows.Forms;
using System.Windows.Input;

namespace Zaldaren.Design.ErrorList.ViewModel
{
    public class SaveChangesDialogViewModel
    {
        public SaveChangesDialogViewModel()
        {
            // Only records Yes; this command does not close any window.
            SaveAndClose = new Command(() =>
            {
                DialogResult = DialogResult.Yes;
            });

            CloseWithoutSaving = new Command(obj =>
            {
                DialogResult = DialogResult.No;

                Window hostWindow = obj as Window;
                if (hostWindow == null)
                {
                    return;
                }

                hostWindow.DialogResult = false;
            });

            Cancel = new Command(obj =>
            {
                DialogResult = DialogResult.Cancel;

                Window hostWindow = obj as Window;
                if (hostWindow == null)
                {
                    return;
                }

                hostWindow.DialogResult = false;
            });
        }

        public ICommand SaveAndClose { get; }

        public ICommand CloseWithoutSaving { get; }

        public ICommand Cancel { get; }

        /// <summary>
        /// Starts as Cancel, so a dialog closed without running any command reads as cancelled.
        /// </summary>
        public DialogResult DialogResult { get; private set; } = DialogResult.Cancel;
    }
}
