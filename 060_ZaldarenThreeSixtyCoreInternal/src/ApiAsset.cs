/*
 * JSON record pairing an asset URL with its MD5 checksum; Json.NET rejects input that lacks either
 * property.
 */
using System;
using Zaldaren.ThreeSixty.Model;
using Newtonsoft.Json;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    public class ApiAsset : IApiAsset
    {
        [JsonProperty(Required = Required.Always)]
        public string Md5Checksum { get; set; }

        [JsonProperty(Required = Required.Always)]
        public Uri Url { get; set; }
    }
}
