using MessagePack;
using Newtonsoft.Json;


namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// Additional session data for the AI connect writer.
    /// </summary>
    [MessagePackObject]
    [Newtonsoft.Json.JsonObject]
    public class AiConnectWriterData
    {
        /// <summary>
        /// The session id
        /// </summary>
        [JsonProperty("sessionId"), Key("SessionId")]
        public string? SessionId { get; set; }

        /// <summary>
        /// The course id
        /// </summary>
        [JsonProperty("courseId"), Key("CourseId")]
        public string? CourseId { get; set; }

        /// <summary>
        /// Whether we are retrying after a connect failure
        /// </summary>
        [JsonProperty("retryAttempt"), Key("RetryAttempt")]
        public bool RetryAttempt { get; set; }
        
        /// <summary>
        /// A flag on whether we went back to this page via the back button
        /// </summary>
        [JsonProperty("wentBack"), Key("WentBack")]
        public bool WentBack { get; set; }
    }
}
