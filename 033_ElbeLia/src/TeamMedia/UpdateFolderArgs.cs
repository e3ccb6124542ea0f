/*
 * Payload for a folder update. Properties left null are omitted from the JSON, so setting only
 * Name writes just that property.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;

namespace ElbeLia.TeamMedia
{
    [SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "<Pending>")]
    [Serializable]
    public class UpdateFolderArgs
    {
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string? Name { get; set; }
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string? ParentFolderId { get; set; }
        /// <summary>
        /// Skipped in the same way when left null.
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        public FolderPermission[] Permissions { get; set; }
    }
}
