using System;
using Newtonsoft.Json;

namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// Represents information about the <see cref="IProject"/> below.
    /// </summary>
    [Serializable]
    public record SourceLanguageInfo
    {
        /// <summary>
        /// The language in which this <see cref="IProject"/> is written.
        /// </summary>
        [JsonProperty("locale")]
        public string Locale { get; init; } = null!;

        /// <summary>
        /// Specifies the title of the <see cref="IProject"/> - this is optional.
        /// </summary>
        [JsonProperty("title", NullValueHandling = NullValueHandling.Ignore)]
        public string? Title { get; init; }

        /// <summary>
        /// Specifies the Id of the <see cref="IProject"/>.
        /// </summary>
        [JsonProperty("project_id")]
        public Guid ProjectId { get; init; }

    }
}
