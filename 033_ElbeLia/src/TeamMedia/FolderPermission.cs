/*
 * Serializable permission entry that ties one user or group to a role on a folder.
 */
using System;
using ElbeLia.Subscription;

namespace ElbeLia.TeamMedia
{
    [Serializable]
    public class FolderPermission
    {
        public string PrincipalId { get; set; }
        public PrincipalType PrincipalType { get; set; }
        public PrincipalRole Role { get; set; }
        public bool Inherited { get; set; }

        /// <summary>
        /// Leaves every property at its default, so PrincipalId is null and Inherited is false.
        /// </summary>
        public FolderPermission()
        {

        }

        /// <summary>
        /// Role is not set here, so callers give it in an initializer, as the folder name dialog
        /// does.
        /// </summary>
        public FolderPermission(Group group)
        {
            PrincipalType = PrincipalType.Group;
            PrincipalId = group.GroupId;
        }

        public FolderPermission(User user)
        {
            PrincipalType = PrincipalType.User;
            PrincipalId = user.UserId;
        }
    }
}
