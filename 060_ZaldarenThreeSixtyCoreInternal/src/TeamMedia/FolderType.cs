using System;

namespace Zaldaren.ThreeSixty.Core.Internal.TeamMedia;

#region Using Directives

#endregion

/// <summary>
/// Indicates the type of a media folder.
/// </summary>
[Serializable]
internal enum FolderType
{
    /// <summary>
    /// The folder type is unknown.
    /// </summary>
    Unknown = default,

    /// <summary>
    /// The private folder type.
    /// </summary>
    [StringValue("private", false)] Private,

    /// <summary>
    /// The shared folder type.
    /// </summary>
    [StringValue("shared", false)] Shared,

    /// <summary>
    /// The deleted folder type.
    /// </summary>
    [StringValue("deleted", false)] Deleted
}
