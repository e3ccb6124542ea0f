/*
 * Declares a public asset collection contract that joins history, serialization and thread-safe
 * list interfaces, plus an internal non-generic list view that exposes a project file.
 */
using System.Collections;
using Zaldaren.Collections;
using Zaldaren.Collections.Generic;
using Zaldaren.History;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design;

public interface IAssetCollection
    : IHistoryCollectionBase<IAsset>, ISerializedCollectionBase<IAsset>, IThreadSafeList<IAsset>, IXSerializable, IXElementCreator
{
    IAssets Assets { get; }
}

internal interface IAssetList : IList, IThreadSafeList
{
    IProjectFile ProjectFile { get; }
}
