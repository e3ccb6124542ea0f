using System;
using System.Collections.Generic;

namespace Zaldaren.Design;

/// <summary>
/// Sent through the application dispatcher when a batch of changes to the project's assets ends:
/// the assets that were added and those that were removed.
/// </summary>
public sealed class AssetsChangedEventArgs : EventArgs
{
    public AssetsChangedEventArgs(IReadOnlyList<IAsset> added, IReadOnlyList<IAsset> removed)
    {
        Added = added;
        Removed = removed;
    }

    public IReadOnlyList<IAsset> Added { get; }

    public IReadOnlyList<IAsset> Removed { get; }
}
