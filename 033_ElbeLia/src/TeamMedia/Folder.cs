/*
 * Serializable folder data with derived flags for root, private, shared and deleted folder types.
 */
using Zaldaren;
using System;

namespace ElbeLia.TeamMedia
{
    [Serializable]
    public class Folder
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string ParentFolderId { get; set; }
        public FolderType FolderType { get; set; }
        public PrincipalRole Role { get; set; }
        public string OwnerUserId { get; set; }
        public DateTime CreatedAt { get; set; }
        public Medium[] Media { get; set; }
        /// <summary>
        /// A folder is the root when its Id equals the string value of its own FolderType, so each
        /// folder type has one root.
        /// </summary>
        public bool IsRoot => Id == FolderType.StringValue();
        public bool IsPrivate => FolderType == FolderType.Private;
        public bool IsShared => FolderType == FolderType.Shared;
        public bool IsDeleted => FolderType == FolderType.Deleted;

        /// <summary>
        /// Root folders show only their type, because their name and id add nothing beyond it.
        /// </summary>
        public override string ToString()
        {
            if (IsRoot == false)
            {
                return $"{FolderType} folder '{Name}', id: {Id}";
            }

            return $"{FolderType} root folder";
        }
    }
}
