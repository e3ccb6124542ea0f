using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ElbeLia.TeamMedia
{
    /// <summary>
    /// With Ignore, null members are left out of the JSON. A null Id therefore leaves choosing the
    /// identifier to the creator.
    /// </summary>
    [Serializable]
    public class CreateFolderArgs
    {
        /// <summary>
        /// The identifier to use to uniquely identify the folder.
        /// If blank, the creator will create a random identifier.
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        public Guid? Id { get; set; }

        /// <summary>
        /// The display name of the folder
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string Name { get; set; }

        /// <summary>
        /// The identifier of the folder underneath which to
        /// create the new folder.
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string ParentFolderId { get; set; }

        /// <summary>
        /// A null array is omitted. An empty array is not the default, so it is still written.
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        public FolderPermission[] InitialPermissions { get; set; }

    }
}
