namespace Zaldaren.ThreeSixty.Design.Logging.ViewModel
{
    /// <summary>
    /// Represents an API that can have detailed logging turned on.
    /// </summary>
    public interface IDetailedApiLoggingViewModel
    {
        /// <summary>
        /// The friendly name for the API in the UI.
        /// </summary>
        string ApiFriendlyName { get; }
        
        /// <summary>
        /// The keys identifying the API in the logger context when detailed API logging is turned on for this feature.
        /// </summary>
        string[] ApiKeys { get; }
        
        /// <summary>
        /// When false, a 'default' structured log is written. When true a 'detailed' structured log message is written.
        /// </summary>
        bool LoggingEnabled { get; set; }

        /// <summary>
        /// Indicates whether <see cref="LoggingEnabled"/> has changes that are pending save.
        /// </summary>
        bool IsDirty { get; }
    }
}
