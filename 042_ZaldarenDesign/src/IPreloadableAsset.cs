using Zaldaren.Design.Ai.AltText;
using Zaldaren.Model;
using System;
using System.Collections.Generic;
using System.Threading;

namespace Zaldaren.Design;

/// <summary>
/// Asset loading, split between the UI thread and background threads as each method notes.
/// </summary>
internal interface IPreloadableAsset
{
    #region properties
    Guid Guid { get; }

    Enums.AssetType AssetType { get; }

    long Size { get; }

    bool HasStreamChecksum { get; }

    bool HasSourceChecksum { get; }
    #endregion

    #region methods

    // Called on UI thread, after DataDocument is ready: associates consumer shapes.
    // Also ensures DisplayName has a valid value if needed.
    // Note: DisplayName rarely needs to have a valid value if this method is not called.
    void CorrectDisplayName(IList<IShape> captionableShapes);



    // Called on UI thread, after DataDocument is ready: refreshes consumers and depends on synchronous assets to do so if required.
    // Note: Consumer shapes may not be set yet (await CorrectDisplayName)
    void SetConsumers(IEnumerable<IAssetConsumer> consumers);



    // Called on background thread: ensures the working file is available locally she be called on background threads.
    // Progress should be reported on this call. (Significant work?)
    // Returns working file path.
    string EnsureWorkingFileIsAvailable(CancellationToken cancellationToken, IProgress<int> progress = null);



    // Called on background thread: hashes the stream (working file) (significant work)
    void CalculateStreamChecksum(CancellationToken cancellationToken, IProgress<int> progress);



    // Called on background thread: hashes the source (part of dependency check)
    void CalculateSourceChecksum(CancellationToken cancellationToken);



    // Called on background thread: preloads the asset, working file is guaranteed available. Progress shall be reported on this call.
    void Preload(CancellationToken cancellationToken);
    #endregion
}
