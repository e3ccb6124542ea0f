/*
 * Newtonsoft.Json target for a review item creation response. The five attributed fields must be
 * present, and the two thumbnail values are optional.
 */
namespace Zaldaren.ThreeSixty.Api.Internal
{
    using System;
    using Zaldaren.Model;
    using Newtonsoft.Json;

    internal sealed class ReviewItemCreateResponse : IReviewItemCreateResponse
    {
        /// <summary>
        /// Required.Always makes deserialization fail when "product", "id", "project_id", "title"
        /// or "url" is missing.
        /// </summary>
        [JsonProperty("product", Required = Required.Always)]
        public Product Product { get; private set; }

        [JsonProperty("id", Required = Required.Always)]
        public string Id { get; private set; }

        [JsonProperty("project_id", Required = Required.Always)]
        public string ProjectId { get; private set; }

        [JsonProperty("title", Required = Required.Always)]
        public string Title { get; private set; }

        [JsonProperty("url", Required = Required.Always)]
        public Uri Url { get; private set; }

        /// <summary>
        /// Without a JsonProperty attribute these are matched by property name, and a missing value
        /// leaves them null.
        /// </summary>
        public string ThumbnailUrl { get; set; }

        public string ThumbnailMD5CheckSum { get; set; }
    }
}
