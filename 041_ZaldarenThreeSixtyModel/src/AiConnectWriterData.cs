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
        public AiConnectWriterData(string? sessionId, string? courseId, int retryAttempt, int wentBack)
        {
            SessionId = sessionId;
            CourseId = courseId;
            RetryAttempt = retryAttempt;
            WentBack = wentBack;
        }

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
        /// The retry after a connect failure this is, 0 for the first attempt
        /// </summary>
        [JsonProperty("retryAttempt"), Key("RetryAttempt")]
        public int RetryAttempt { get; set; }
        
        /// <summary>
        /// How many pages we went back to this page via the back button (the pages after it), 0 for none
        /// </summary>
        [JsonProperty("wentBack"), Key("WentBack")]
        public int WentBack { get; set; }
    }
}
