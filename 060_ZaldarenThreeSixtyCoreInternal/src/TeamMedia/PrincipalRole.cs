using System;

namespace Zaldaren.ThreeSixty.Core.Internal.TeamMedia;

#region Using Directives

#endregion

/// <summary>
/// Indicates the role that a user or other principal has.
/// </summary>
[Serializable]
internal enum PrincipalRole
{
    /// <summary>
    /// The role is unknown.
    /// </summary>
    Unknown = default,

    /// <summary>
    /// The owner role.
    /// </summary>
    Owner,

    /// <summary>
    /// The manager role.
    /// </summary>
    Manager,

    /// <summary>
    /// The editor role.
    /// </summary>
    Editor,

    /// <summary>
    /// The viewer role.
    /// </summary>
    Viewer
}
