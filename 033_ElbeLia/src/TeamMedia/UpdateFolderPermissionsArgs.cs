/*
 * Serializable payload holding just a FolderPermission array, with no JSON attributes.
 */
using System;

namespace ElbeLia.TeamMedia
{
    [Serializable]
    public class UpdateFolderPermissionsArgs
    {
        public FolderPermission[] Permissions { get; set; }
    }
}
