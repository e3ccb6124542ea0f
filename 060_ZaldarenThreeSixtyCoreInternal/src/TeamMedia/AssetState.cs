using System;

namespace Zaldaren.ThreeSixty.Core.Internal.TeamMedia;

#region Using Directives

#endregion

/// <summary>
/// Indicates the state of a medium asset.
/// </summary>
[Serializable]
internal enum AssetState
{
    /// <summary>
    /// The asset state is unknown.
    /// </summary>
    Unknown,

    /// <summary>
    /// The asset is being uploaded.
    /// </summary>
    Uploading,

    /// <summary>
    /// The asset is being processed.
    /// </summary>
    Processing,

    /// <summary>
    /// The asset is ready for use.
    /// </summary>
    Ready
}
