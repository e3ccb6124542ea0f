/*
 * Shape of a notification as Json.NET reads it. Id, title, description and expiry must be present
 * and non-null. The link must be present but may be null, and the channel list may be left out.
 */
using System;
using Newtonsoft.Json;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    internal sealed class Notification
    {
        [JsonProperty(Required = Required.Always)]
        public string Id { get; set; }

        [JsonProperty(Required = Required.Always)]
        public string Title { get; set; }

        [JsonProperty(Required = Required.Always)]
        public string Description { get; set; }

        [JsonProperty(Required = Required.AllowNull)]
        public Uri Url { get; set; }

        [JsonProperty(Required = Required.Always)]
        public DateTime ValidUntil { get; set; }

        [JsonProperty(Required = Required.Default)]
        public string[] ProductChannels { get; set; }

    }
}
