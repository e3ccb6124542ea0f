/*
 * A serializable record that describes a backup package: its folder, package key and checksum,
 * name, description, pixel size, source id and slides. Newtonsoft.Json leaves IsBackup, ItemId and
 * VersionId out of the JSON when they are null.
 */
using System;
using System.Security.Cryptography;
using Newtonsoft.Json;

namespace Zaldaren.ThreeSixty.Model;

[Serializable]
public record BackupMetadata
{
    public string? FolderId { get; set; }
    public string? PackageKey { get; set; }
    public string? PackageChecksum { get; set; }
    public string? Name { get; set; }
    public string? Description { get; set; }
    public int Width { get; set; }
    public int Height { get; set; }
    public string? SourceId { get; set; }
    public string? Slides { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public bool? IsBackup { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string? ItemId { get; set; }
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int? VersionId { get; set; }
}
