/*
 * Immutable data for one displayed log entry; every field is stored as given except the URI.
 */
namespace Zaldaren.ThreeSixty.Design.Logging.ViewModel
{
    public sealed class LogMessageViewModel : ILogMessageViewModel
    {
        public string Title { get; }

        public string Uri { get; }

        public string Message { get; }
        public string Timestamp { get; }

        public LogMessageViewModel(string title, string uri, string message, string timestamp)
        {
            Title = title;
            // For example, "" or " " becomes null, while any other URI is kept unchanged.
            Uri = string.IsNullOrWhiteSpace(uri) ? null : uri;
            Message = message;
            Timestamp = timestamp;
        }
    }
}
