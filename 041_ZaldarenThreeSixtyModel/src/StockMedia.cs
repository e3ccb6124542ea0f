/*
 * Carries one stock media item read from JSON by Newtonsoft.Json, which fills the private setters
 * through the mapped property names; MessagePack serializes it with property names as keys.
 * Duration is computed on each read from DurationSeconds rather than stored.
 */
using System;
using MessagePack;
using Newtonsoft.Json;

#pragma warning disable 1591

namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// A default implementation for the <see cref="IStockMedia"/> interface.
    /// </summary>
    [MessagePackObject(true)]
    public sealed partial class StockMedia : IStockMedia
    {
        /// <summary>
        /// Required.Always makes deserialization throw if "id" is missing or null; the two URLs
        /// below follow the same rule.
        /// </summary>
        [JsonProperty("id", Required = Required.Always)]
        public string Id { get; private set; }

        [JsonProperty("thumbnail_url", Required = Required.Always)]
        public Uri ThumbnailUrl { get; private set; }

        [JsonProperty("download_url", Required = Required.Always)]
        public Uri DownloadUrl { get; private set; }
        
        [JsonProperty("download_pingback_url")]
        public Uri DownloadPingbackUrl { get; private set; }

        [JsonProperty("author_name")]
        public string AuthorName { get; private set; }

        [JsonProperty("author_url")]
        public string AuthorUrl { get; private set; }

        [JsonProperty("provider_name")]
        public string ProviderName { get; private set; }

        [JsonProperty("provider_url")]
        public string ProviderUrl { get; private set; }
        
        /// <summary>
        /// Height, width and duration stay null when the JSON omits them.
        /// </summary>
        [JsonProperty("height")]
        public int? Height { get; private set; }

        [JsonProperty("width")]
        public int? Width { get; private set; }

        [JsonProperty("duration_seconds")]
        public int? DurationSeconds { get; private set; }

        /// <summary>
        /// For example, 90 seconds gives 00:01:30; with no seconds value the result is null rather
        /// than zero.
        /// </summary>
        public TimeSpan? Duration
        {
            get
            {
                if (DurationSeconds.HasValue)
                {
                    return TimeSpan.FromSeconds(DurationSeconds.Value);
                }
                
                return null;
            }
        }
    }
}
