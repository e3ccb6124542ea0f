/*
 * Display strings for one log message: title, message, timestamp and URI.
 */
namespace Zaldaren.Wpf.Logging.ViewModel;

public interface ILogMessageViewModel
{
    string Message { get; }
    string Timestamp { get; }
    string Title { get; }
    string Uri { get; }
}
