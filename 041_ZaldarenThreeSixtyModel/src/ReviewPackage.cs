/*
 * Describes a review package by key and MD5 checksum for JSON serialization.
 */
using System;
using Newtonsoft.Json;

namespace Zaldaren.ThreeSixty.Model;

[Serializable]
public record ReviewPackage
{
    public string Key { get; set; }

    public string Md5Checksum { get; set; }

    /// <summary>
    /// Json.NET leaves Url out of the output while it is null.
    /// </summary>
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string Url { get; set; }
}
