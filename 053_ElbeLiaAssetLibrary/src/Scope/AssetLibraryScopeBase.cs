using System;
using ElbeLia.AssetLibrary.Internal;

namespace ElbeLia.AssetLibrary.Scope
{
    /// <summary>
    /// The common part of the library's scopes: the change notification and disposal.
    /// </summary>
    internal abstract class AssetLibraryScopeBase : IAssetLibraryScope
    {
        public abstract string Name { get; }

        public abstract AssetLibraryScopeType Type { get; }

        public abstract bool Enabled { get; }

        public event EventHandler AssetUsageChanged;

        public abstract bool ContainsItem(AssetLibraryItem item);

        /// <summary>
        /// Tells the library to filter its items again.
        /// </summary>
        protected void NotifyAssetUsageChanged() => AssetUsageChanged?.Invoke(this, EventArgs.Empty);

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        /// <summary>
        /// The scope lists show the name.
        /// </summary>
        public override string ToString() => Name;
    }
}
