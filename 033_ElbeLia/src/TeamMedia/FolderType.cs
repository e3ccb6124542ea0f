/*
 * Serializable folder kinds; each member carries a lowercase text value through the StringValue
 * attribute.
 */
using System;
using Zaldaren.Attributes;

namespace ElbeLia.TeamMedia
{
    [Serializable]
    public enum FolderType
    {
        [StringValue("unknown", false)]
        Unknown,

        [StringValue("private", false)]
        Private,

        [StringValue("shared", false)]
        Shared,

        [StringValue("deleted", false)]
        Deleted
    }
}
