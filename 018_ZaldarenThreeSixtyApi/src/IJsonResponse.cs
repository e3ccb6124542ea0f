namespace Zaldaren.ThreeSixty.Api
{
    /// Wraps a response containing json content to expose the Value without needing to deal with Deserializations.
    public interface IJsonResponse<out T>
    {
        /// <summary>
        /// The deserialized content.
        /// </summary>
        T Value { get; }

        /// <summary>
        /// The unparsed text, kept for logging or re-parsing.
        /// </summary>
        string RawJson { get; }
    }
}
