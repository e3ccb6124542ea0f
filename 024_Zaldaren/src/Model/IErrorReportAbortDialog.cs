/*
 * Shows a dialog with the given text and caption and returns a bool.
 */
namespace Zaldaren.Model;

public interface IErrorReportAbortDialog
{
    bool Show(string text, string caption);
}
