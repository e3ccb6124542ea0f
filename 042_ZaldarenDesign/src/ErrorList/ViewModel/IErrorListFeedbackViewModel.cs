/*
 * Feedback form view model: feedback text, an optional attached file with its name, and commands
 * to browse or clear the file, show the disclaimer and submit.
 */
using System.Windows.Input;

namespace Zaldaren.Design.ErrorList.ViewModel;

public interface IErrorListFeedbackViewModel
{
    ICommand BrowseOrClearCommand { get; }
    ICommand DisclaimerCommand { get; }
    ICommand SubmitCommand { get; }
    string FeedbackText { get; set; }
    string AttachedFile { get; set; }
    bool HasAttachedFile { get; }
    string AttachedFileName { get; }
    void TryAttachFile(string filePath);
}
