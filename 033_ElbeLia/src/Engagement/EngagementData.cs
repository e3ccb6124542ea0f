/*
 * Holds one engagement record mapped to the JSON fields name, engaged_at and dismissed_at, with
 * both timestamps kept as strings.
 */
using System.Text.Json.Serialization;

namespace ElbeLia.Engagement
{
    internal class EngagementData
    {
        [JsonPropertyName("name")]
        public string Name { get; set; }

        [JsonPropertyName("engaged_at")]
        public string EngagedAt { get; set; }

        [JsonPropertyName("dismissed_at")]
        public string DismissedAt { get; set; }
    }
}
