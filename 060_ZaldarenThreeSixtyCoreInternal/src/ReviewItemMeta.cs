/*
 * Holds the metadata of one review item as a JSON-bound record that satisfies IReviewItemMeta.
 * Every property is Required.Always, so Json.NET rejects a payload missing any of them. The
 * publisher also fills one in directly after an upload.
 */
using System;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;
using Newtonsoft.Json;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    internal sealed class ReviewItemMeta : IReviewItemMeta
    {
        [JsonProperty(Required = Required.Always)]
        public Product Product { get; set; }

        [JsonProperty(Required = Required.Always)]
        public string Id { get; set; }

        [JsonProperty(Required = Required.Always)]
        public string ProjectId { get; set; }

        [JsonProperty(Required = Required.Always)]
        public string Title { get; set; }

        [JsonProperty(Required = Required.Always)]
        public Uri Url { get; set; }

        [JsonProperty(Required = Required.Always)]
        public DateTimeOffset UpdatedAt { get; set; }

        [JsonProperty(Required = Required.Always)]
        public ApiAsset Thumbnail { get; set; }

        [JsonProperty(Required = Required.Always)]
        public Platform Platform { get; set; }

        /// <summary>
        /// The explicit interface members hand out the concrete ApiAsset and Platform as their
        /// interface types. This keeps the public properties concrete for JSON binding.
        /// </summary>
        IApiAsset IReviewItemMeta.Thumbnail => Thumbnail;

        IPlatform IReviewItemMeta.Platform => Platform;
    }
}
