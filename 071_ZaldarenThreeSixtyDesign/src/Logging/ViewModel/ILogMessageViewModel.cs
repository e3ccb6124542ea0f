namespace Zaldaren.ThreeSixty.Design.Logging.ViewModel
{
    /// <summary>
    /// View model to represent a diagnostic log message.
    /// </summary>
    public interface ILogMessageViewModel
    {
        /// <summary>
        /// Gets the message that is being shared / displayed.
        /// </summary>
        string Message { get; }

        /// <summary>
        /// Gets the time the message was created.
        /// </summary>
        string Timestamp { get; }

        /// <summary>
        /// Gets the title of the event.
        /// </summary>
        string Title { get; }

        /// <summary>
        /// Gets a link that would display more information about the log message.
        /// </summary>
        string Uri { get; }
    }
}
