namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    /// <summary>
    /// A view model that represents an error message.
    /// </summary>
    /// <seealso cref="Zaldaren.ThreeSixty.App.ViewModel.ILogMessageViewModel" />
    internal sealed class LogMessageViewModel : ILogMessageViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LogMessageViewModel"/> class.
        /// </summary>
        /// <param name="title">The tile of the message.</param>
        /// <param name="uri">The uri to click on.</param>
        /// <param name="message">The message to display.</param>
        /// <param name="timestamp">When the message occurred.</param>
        public LogMessageViewModel(string title, string uri, string message, string timestamp)
        {
            this.Title = title;
            // Null, empty or whitespace-only links become null, so consumers only need to check
            // Uri for null to decide whether to offer a link. For example, "  " is stored as null.
            this.Uri = string.IsNullOrWhiteSpace(uri) ? null : uri;
            // Title, message and timestamp are stored as given, without trimming or null checks.
            this.Message = message;
            this.Timestamp = timestamp;
        }

        /// <summary>
        /// Gets the tile of the message.
        /// </summary>
        /// <value>
        /// The tile of the message.
        /// </value>
        public string Title { get; }

        /// <summary>
        /// Gets the Uri to click on.
        /// </summary>
        /// <value>
        /// The uri to click on.
        /// </value>
        public string Uri { get; }

        /// <summary>
        /// Gets the message to display.
        /// </summary>
        /// <value>
        /// The message to display.
        /// </value>
        public string Message { get; }

        /// <summary>
        /// Gets when the message occurred.
        /// </summary>
        /// <value>
        /// When the message occurred.
        /// </value>
        public string Timestamp { get; }
    }
}
