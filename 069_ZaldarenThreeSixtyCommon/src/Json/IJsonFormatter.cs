namespace Zaldaren.ThreeSixty.Common.Json
{
    /// <summary>
    /// Service to format JSON strings to make them prettier
    /// </summary>
    public interface IJsonFormatter
    {
        /// <summary>
        /// Formats a json string
        /// </summary>
        /// <param name="json">JSON string</param>
        string Format(string json);
    }
}
