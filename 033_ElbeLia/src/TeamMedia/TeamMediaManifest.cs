/*
 * Manifest model: deserialization requires a Version value, and Folders must be present but may be
 * null.
 */
using Newtonsoft.Json;

namespace ElbeLia.TeamMedia
{
    internal sealed class TeamMediaManifest
    {
        [JsonProperty(Required = Required.Always)]
        public string Version { get; set; }

        [JsonProperty(Required = Required.AllowNull)]
        public Folder[] Folders { get; set; }
    }
}
