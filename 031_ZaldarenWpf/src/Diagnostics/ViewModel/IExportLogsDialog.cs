/*
 * State and commands for the export-logs dialog: visibility, progress, zip file name, and export,
 * cancel and learn-more actions.
 */
using System.Windows;
using System.Windows.Input;

namespace Zaldaren.Wpf.Diagnostics.ViewModel;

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
