using System.Collections.Generic;
using Zaldaren.ThreeSixty.Core.Internal.TeamMedia;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Core.Internal;

#region Using Directives

#endregion

/// <summary>
/// Represents the TeamMedia manifest.
/// </summary>
internal interface ITeamMediaManifest : IVersioned
{
    /// <summary>
    /// Gets the folders.
    /// </summary>
    /// <value>The folders.</value>
    IEnumerable<Folder> Folders { get; }
}
