/*
 * Records that an asset was added, keeping only its Guid and the asset collection. Save wraps this
 * same object as the history state, and Restore looks the asset up again by Guid.
 */
using System.Runtime.Serialization;
using Zaldaren.Design;
using Zaldaren.History;
using Zaldaren.Model;
using System;

namespace ElbeLia;

internal sealed class AddAssetHistoryData : IHistoryData, ISerializable
{
    private readonly IAssets assets;
    private readonly Guid assetGuid;
    
    public AddAssetHistoryData(IAssets assets, IAsset addedAsset)
    {
        this.assets = assets;
        this.assetGuid = addedAsset.Guid;
    }
    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {

    }

    public IHistoryState Save()
    {
        return HistoryState.FromIHistoryData(this);
    }

    public void Restore(IHistoryState state)
    {
        var asset = assets.FindAsset(assetGuid) as IMutableAsset;
        if (asset != null)
        {
            // Each Restore flips the flag rather than setting it, so repeated calls alternate
            // between deleted and not deleted. A deleted asset is also hidden when unused; a
            // restored one is not.
            asset.IsDeleted = !asset.IsDeleted;
            asset.IsHiddenIfNotUsed = asset.IsDeleted;
        }
    }
}
