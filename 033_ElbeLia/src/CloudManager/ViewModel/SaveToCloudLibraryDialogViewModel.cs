/*
 * Holds the title typed in the save-to-cloud dialog and records whether the user chose to save to
 * the computer instead.
 */
using System.Windows;
using System.Windows.Input;
using Zaldaren.Wpf;
using Window = System.Windows.Window;

namespace ElbeLia.CloudManager.ViewModel
{
    internal sealed class SaveToCloudLibraryDialogViewModel : NotifyPropertyChangedSource
    {
        private string projectTitle;

        public SaveToCloudLibraryDialogViewModel(string suggestedTitle)
        {
            // A null suggestion becomes empty, so the bound text box starts blank.
            ProjectTitle = suggestedTitle ?? string.Empty;
            SaveToComputerCommand = new Command(ExecuteSaveToComputer);
        }

        public string ProjectTitle
        {
            get => projectTitle;
            set => SetField(ref projectTitle, value);
        }

        public bool IsSaveToComputerRequested { get; private set; }

        public ICommand SaveToComputerCommand { get; }

        private void ExecuteSaveToComputer(object dialog)
        {
            IsSaveToComputerRequested = true;
            if (dialog is Window window)
            {
                // Setting DialogResult to false closes the dialog as a cancel; callers tell this
                // apart from a real cancel through IsSaveToComputerRequested.
                window.DialogResult = false;
            }
        }
    }
}
