using System.Collections.Generic;

namespace Zaldaren.Player;

/// <summary>
/// A named group of scheme colors.
/// </summary>
public interface IPlayerColorSchemeGroup
{
    /// <summary>
    /// Gets the name.
    /// </summary>
    string Name { get; }

    /// <summary>
    /// Gets the colors.
    /// </summary>
    IList<IPlayerColorSchemeColor> Colors { get; }
}
