namespace Zaldaren.ThreeSixty.Design.Diagnostics.ViewModel
{
    /// <summary>
    /// Represents a view model that manages logging of requests to and responses from a
    /// particular REST API.
    /// </summary>
    public interface IDetailedApiLoggingViewModel
    {
        /// <summary>
        /// Gets a friendly, displayable name associated with a REST API.
        /// </summary>
        string ApiFriendlyName { get; }

        /// <summary>
        /// Gets the array of API keys associated with the combination of HTTP requests and
        /// API responses (i.e. the connection) to a given REST API.
        /// </summary>
        string[] ApiKeys { get; }

        /// <summary>
        /// Gets or sets a value indicating whether logging of requests and responses (i.e.
        /// the connection) to a given API are enabled.
        /// </summary>
        bool LoggingEnabled { get; set; }

        /// <summary>
        /// Gets a value indicating whether or not the logging has been modified.
        /// </summary>
        bool IsDirty { get; }
    }
}
