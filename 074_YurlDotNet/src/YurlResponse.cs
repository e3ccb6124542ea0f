/*
 * Holds the upload target parsed from JSON; Newtonsoft throws during deserialization if key, type
 * or url is missing.
 */
using System;
using Newtonsoft.Json;

namespace YurlDotNet
{
    public sealed class YurlResponse : IYurlResult
    {
        [JsonProperty("key", Required = Required.Always)]
        public string? Key { get; private set; }

        [JsonProperty("type", Required = Required.Always)]
        public string? Type { get; private set; }

        [JsonProperty("url", Required = Required.Always)]
        public Uri? Uri { get; private set; }
    }
}
