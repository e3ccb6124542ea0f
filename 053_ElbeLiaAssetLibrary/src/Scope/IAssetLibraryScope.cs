using System;
using ElbeLia.AssetLibrary.Internal;

namespace ElbeLia.AssetLibrary.Scope
{
    /// <summary>
    /// A part of the project whose assets the library lists (the project, the current scene, the
    /// current slide); it tells when the assets used within it may have changed.
    /// </summary>
    internal interface IAssetLibraryScope : IDisposable
    {
        string Name { get; }

        AssetLibraryScopeType Type { get; }

        bool Enabled { get; }

        bool ContainsItem(AssetLibraryItem item);

        event EventHandler AssetUsageChanged;
    }
}
