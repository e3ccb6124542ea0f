/*
 * Receives connection status text, plus errors given as a title with linked and plain text.
 */
namespace Zaldaren.ErrorReporting
{
    public interface IDesktopServiceConnectionMessageHandler
    {
        void DisplayStatus(string status);
        void DisplayError(string title, string linkErrorText, string plainErrorText);
    }
}
