/*
 * Export-logs dialog state: Show opens it, with export, cancel and learn-more commands, plus
 * progress, visibility and the zip file name.
 */
using System.Windows;
using System.Windows.Input;

namespace Zaldaren.ThreeSixty.App.ViewModel
{
    public interface IExportLogsDialog
    {
        Visibility Visibility { get; }
        ICommand ExportCommand { get; }
        ICommand CancelCommand { get; }
        ICommand LearnMoreCommand { get; }
        int ProgressValue { get; }
        bool ProgressVisible { get; }
        string ZipFilename { get; }

        void Show();
    }
}
