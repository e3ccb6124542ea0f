/*
 * Declares a log export dialog opened with Show. It offers export, cancel and learn-more commands,
 * an integer progress value with its visibility, and the zip file name.
 */
using System.Windows;
using System.Windows.Input;

namespace Zaldaren.ThreeSixty.Design.Logging.ViewModel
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
