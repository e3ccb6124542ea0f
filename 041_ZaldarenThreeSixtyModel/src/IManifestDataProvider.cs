using System;
using System.Collections.Generic;

namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// An asynchronous manifest data provider.
    /// </summary>
    /// <typeparam name="T">The manifest type.</typeparam>
    public interface IManifestDataProvider<out T> : IManifest<T>
    {
        /// <summary>
        /// Raised when the manifest is updated.
        /// </summary>
        event EventHandler<EventArgs> Updated;

        /// <summary>
        /// Gets a value indicating whether the manifest is available.
        /// </summary>
        bool IsManifestAvailable { get; }
    }

    /// <summary>
    /// A manifest.
    /// </summary>
    /// <typeparam name="T">The manifest type.</typeparam>
    public interface IManifest<out T>
    {
        /// <summary>
        /// The meta type instances.
        /// </summary>
        IEnumerable<T> Metas { get; }

    }
}
